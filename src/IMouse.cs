using UnityEngine.EventSystems;

/// <summary>
/// Every pointer event a UI control can take.
/// </summary>
public interface IMouse : IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
	IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
}
