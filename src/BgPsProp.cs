/// <summary>
/// When picked up, shows or hides the background particle effect on BgCamera, depending on
/// isShowPS.
/// </summary>
public class BgPsProp : PropBase
{
    public bool isShowPS = true;

    public override void GetItem()
    {
        if (this.isShowPS)
        {
            BgCamera.Instance.ShowBgPS();
        }
        else
        {
            BgCamera.Instance.HideBgPS();
        }
    }
}
