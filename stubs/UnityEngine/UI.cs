// Stand-in for the Unity engine's UI: an image that can be shown or hidden, and a text.
namespace UnityEngine.UI
{
    public class Image : Behaviour { }

    public class Text : Behaviour
    {
        public string text;
    }
}
