// Stand-in for XInputDotNetPure (only its namespace is imported).
namespace XInputDotNetPure
{
    public enum PlayerIndex { }
}
