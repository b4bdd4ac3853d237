using UnityEngine;

namespace UI.Pagination
{
	/// <summary>
	/// One page of a PagedRect. Without a ScrollRect, PagedRect shows its pages only through SlideIn,
	/// SlideOut, FadeIn and FadeOut; nothing is drawn here, so each takes effect at once.
	/// </summary>
	public class Page : MonoBehaviour
	{
    public string PageTitle;
    public bool PageEnabled = true;
    public bool ShowOnPagination = true;

    public bool Initialised { get; protected set; }
    public bool Visible { get; protected set; }

    protected PagedRect pagedRect;

    public void Initialise(PagedRect pagedRect)
    {
      this.pagedRect = pagedRect;
      this.Initialised = true;
    }

    public void OnShow()
    {
      this.Visible = true;
    }

    public void OnHide()
    {
      this.Visible = false;
    }

    public void SlideIn(PagedRect.eDirection direction, bool vertical)
    {
      Show();
    }

    public void SlideOut(PagedRect.eDirection direction, bool vertical)
    {
      this.gameObject.SetActive(false);
    }

    public void FadeIn()
    {
      Show();
    }

    public void FadeOut()
    {
      this.gameObject.SetActive(false);
    }

    protected void Show()
    {
      ResetPositionAndAlpha();
      this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Puts the page back at position zero, opaque.
    /// </summary>
    public void ResetPositionAndAlpha()
    {
      this.transform.localPosition = Vector3.zero;
      CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
      if (canvasGroup != null)
      {
        canvasGroup.alpha = 1;
      }
    }

    /// <summary>
    /// Gives the page the size of the PagedRect's sizingTransform, where that is set.
    /// </summary>
    public void UpdateDimensions()
    {
      if (this.pagedRect != null && this.pagedRect.sizingTransform != null)
      {
        ((RectTransform)this.transform).sizeDelta = this.pagedRect.sizingTransform.sizeDelta;
      }
    }
	}
}
