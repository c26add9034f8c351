// Replacement for TextMesh Pro: a text component that holds its text.
namespace TMPro;

public class TMP_Text : UnityEngine.MonoBehaviour
{
    public string text;
}
