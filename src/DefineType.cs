namespace DefineType
{
    /// <summary>
    /// Three files import this namespace and use nothing from it; it only has to exist.
    /// </summary>
    internal static class DefineTypeAnchor
    {
    }
}
