
/// <summary>
/// Reads and stores the JSON text under the fixed file name "MailBoxJsonData" through FileTool;
/// strings pass through without being parsed here.
/// </summary>
public class MailBoxJsonData : IJsonData<MailBoxJsonData>
{

    private string fileName = string.Empty;

    public MailBoxJsonData()
    {
        fileName = "MailBoxJsonData";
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
