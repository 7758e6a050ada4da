// Stand-in for I2 Localization (a store asset): the game's files only name its namespace in a using directive, so
// the namespace needs no more than one type to exist.
namespace I2.Loc
{
    internal static class NamespaceOnly { }
}
