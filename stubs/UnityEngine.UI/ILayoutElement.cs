// Stand-in for UnityEngine.UI.ILayoutElement (Unity UI package, not available here): the sizes a UI
// element asks of the layout. TMP_Text implements it from its text.
namespace UnityEngine.UI {
    public interface ILayoutElement {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }
}
