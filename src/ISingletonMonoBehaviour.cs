/// <summary>
/// Internal contract exposing whether an object acts as a singleton instance.
/// </summary>
internal interface ISingletonMonoBehaviour
{
    bool isSingletonObject
    {
        get;
    }
}
