/// <summary>
///   <para>Item edit type.</para>
/// </summary>
public enum EditItemType
{
    /// <summary>
    /// Prop is 0 and Scene1 to Scene5 are 1 to 5, so each scene's number equals its value.
    /// </summary>
    Prop,
    Scene1,
    Scene2,
    Scene3,
    Scene4,
    Scene5
}
