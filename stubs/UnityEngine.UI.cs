// Stand-in for UnityEngine.UI: the Image that the injured overlay is.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour { }
}
