// Stand-in for Spine's Slot (spine-csharp): the game only declares fields of this type.
namespace Spine
{
    public class Slot
    {
    }
}
