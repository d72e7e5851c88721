/*
 * Shows open or close sprite on img according to flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleImage : MonoBehaviour
{
    public Sprite open;
    public Sprite close;

    public Image img;

    public void SetOpen(bool isOpen)
    {
        img.sprite = isOpen ? open : close;
    }
}
