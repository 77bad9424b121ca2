// Stand-in for PanCardView (not served by NuGet here): RaiseLocatorRequestPage imports its namespace and
// uses none of its views, so only the namespace is there.
namespace PanCardView
{
    static class Namespace
    {
    }
}
