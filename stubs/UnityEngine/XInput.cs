// Stand-in for XInputDotNetPure (only its namespace is imported).
namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }
}
