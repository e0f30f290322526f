// Stand-in for the game engine's UI (UnityEngine.UI): a Text only holds what it shows.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
