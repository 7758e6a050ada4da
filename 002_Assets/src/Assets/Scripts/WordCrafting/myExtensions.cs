// Namespace named by "using myExtensions;" in WorldEasterEggs.cs; the extension methods themselves are in ExtensionMethods (global namespace)
namespace myExtensions
{
}
