/*
 * Looks up its Image and the child "text" and "icon" components; SetText writes the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAtlas : MonoBehaviour
{
    public Image bg;
    public Text label;
    public Image icon;

    private void Awake()
    {
        // These lookups overwrite any references assigned in the Inspector.
        bg = GetComponent<Image>();
        label = transform.Find("text").GetComponent<Text>();
        icon = transform.Find("icon").GetComponent<Image>();
    }

    /// <summary>
    /// 设置文字
    /// </summary>
    /// <param name="text"></param>
    public void SetText(string text)
    {
        label.text = text;
    }
}
