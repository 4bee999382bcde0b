// Stand-in for UI Extensions' UILineRenderer: keeps the points it is given; nothing is drawn.
namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : Graphic
    {
        public Vector2[] Points { get; set; }
    }
}
