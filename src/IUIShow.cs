/// <summary>
/// Contract for objects that callers make visible or invisible through a pair of Show and Hide
/// calls.
/// </summary>
public interface IUIShow
{
    void Show();
    void Hide();
}
