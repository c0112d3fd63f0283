using UnityEngine;
using UnityEngine.UI;

public class UISlider : MonoBehaviour
{
    public RectTransform bg;
    public RectTransform fill;

    public bool bossHpSlider;
    public Sprite[] sliderSprites;

    /// <summary>
    /// The boss mode splits value into 32-point bars. At 70 it uses sprites[2] as the background
    /// and sprites[3] as the fill, and the fill is (70 - 64) * 2 = 12 high.
    /// </summary>
    public void UpdateSlider(int maxValue, int value)
    {
        if (bossHpSlider)
        {
            //decide which position
            int fullBars = value / 32;

            //change slider bg picture
            bg.gameObject.GetComponent<Image>().sprite = sliderSprites[fullBars];

            //sizeDelta depend on picture size * 2
            bg.sizeDelta = new Vector2(bg.sizeDelta.x, 64);

            //change slider fill picture
            fill.gameObject.GetComponent<Image>().sprite = sliderSprites[fullBars + 1];

            //transform current hp to real value
            int hpValue = value - (32 * fullBars);
            fill.sizeDelta = new Vector2(bg.sizeDelta.x, hpValue * 2);
        }
        else
        {
            // Normal bars are 2 pixels per point, so max 10 gives a height of 20.
            bg.sizeDelta = new Vector2(bg.sizeDelta.x, maxValue * 2);
            fill.sizeDelta = new Vector2(fill.sizeDelta.x, value * 2);
        }
    }
}
