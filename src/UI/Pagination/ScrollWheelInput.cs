using System;
using UnityEngine;

namespace UI.Pagination
{
	/// <summary>
	/// Calls OnScrollUp or OnScrollDown as the mouse wheel moves up or down.
	/// </summary>
	public class ScrollWheelInput : MonoBehaviour
	{
    public Action OnScrollUp;
    public Action OnScrollDown;

    void Update()
    {
      if (Input.mouseScrollDelta.y > 0)
      {
        OnScrollUp();
      }
      else if (Input.mouseScrollDelta.y < 0)
      {
        OnScrollDown();
      }
    }
	}
}
