// Stand-in for FFImageLoading.Transformations (not served by NuGet here): nothing is transformed here.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
