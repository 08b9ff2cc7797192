// Namespaces named in `using` lines only (AdminCard, TelbetorReader*): they supply no type.
namespace Helpers.Winform { }
namespace Helpers.ExceptionHandling { }
