using UnityEngine;

namespace UI.Pagination
{
	/// <summary>
	/// The area that holds a PagedRect's pages.
	/// </summary>
	public class Viewport : MonoBehaviour
	{
    protected PagedRect pagedRect;

    public void Initialise(PagedRect pagedRect)
    {
      this.pagedRect = pagedRect;
      // Fits the pages to the viewport.
      pagedRect.ViewportDimensionsChanged();
    }
	}
}
