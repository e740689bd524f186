
/// <summary>
/// Reads and stores the JSON text under the fixed file name "DanJsonData" through FileTool, without
/// parsing it here.
/// </summary>
public class DanJsonData : IJsonData<DanJsonData>
{

    private string fileName = string.Empty;

    public DanJsonData()
    {
        fileName = "DanJsonData";
    }

    public string GetJsonData()
    {
        return FileTool.ReadFile(fileName, false);
    }

    public void SetJsonData(string data)
    {
        FileTool.createORwriteFile(fileName, data);
    }

}
