using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Pagination
{
	/// <summary>
	/// A page button of a PagedRect. Copies made from the hidden templates are inactive, so the text
	/// is looked for among inactive children too.
	/// </summary>
	public class PaginationButton : MonoBehaviour
	{
    public Button Button;
    public bool DontUpdate;

    public void SetText(string text)
    {
      Text textComponent = GetComponentsInChildren<Text>(true).FirstOrDefault();
      if (textComponent != null)
      {
        textComponent.text = text;
      }
    }
	}
}
