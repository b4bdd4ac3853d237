using System;
using UnityEngine;

namespace UI.Pagination
{
	/// <summary>
	/// Turns a press released far enough from where it began into a swipe in the drag's main
	/// direction: a drag to the left is a swipe left.
	/// </summary>
	public class MobileInput : MonoBehaviour
	{
    public Action OnSwipeLeft;
    public Action OnSwipeRight;
    public Action OnSwipeUp;
    public Action OnSwipeDown;

    //  The shortest drag, in pixels, that counts as a swipe.
    protected const float MinimumSwipeDistance = 50f;
    protected Vector2 pressPosition;

    void Update()
    {
      if (Input.GetMouseButtonDown(0))
      {
        pressPosition = Input.mousePosition;
      }
      else if (Input.GetMouseButtonUp(0) && Vector2.Distance(Input.mousePosition, pressPosition) >= MinimumSwipeDistance)
      {
        float deltaX = Input.mousePosition.x - pressPosition.x;
        float deltaY = Input.mousePosition.y - pressPosition.y;

        if (Math.Abs(deltaX) >= Math.Abs(deltaY))
        {
          (deltaX < 0 ? OnSwipeLeft : OnSwipeRight)();
        }
        else
        {
          (deltaY > 0 ? OnSwipeUp : OnSwipeDown)();
        }
      }
    }
	}
}
