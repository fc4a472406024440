// Stand-in for the Spine.Unity.AnimationTools and Spine.Unity.AttachmentTools namespaces of
// spine-unity: game files import them but call nothing from them, so each holds one empty class.
namespace Spine.Unity.AnimationTools
{
    public static class TimelineExtensions { }
}

namespace Spine.Unity.AttachmentTools
{
    public static class AttachmentCloneExtensions { }
}
