/*
 * Two void delegate types: one takes no arguments, the other a single object.
 */
namespace LegacySystem
{
    public delegate void ThreadStart();

    public delegate void ParameterizedThreadStart(object target);
}
