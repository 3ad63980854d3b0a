// Stands in for TextMesh Pro's UI text component (TMPro.TextMeshProUGUI).
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : MonoBehaviour
	{
		[SerializeField] string m_text = "";
		public string text { get { return m_text; } set { m_text = value ?? ""; } }
	}
}
