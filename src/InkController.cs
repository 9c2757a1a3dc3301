/*
 * Shows remaining ink as a fill bar, a percent label and three stars, which it hides as the ratio
 * drops.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InkController : MonoBehaviour
{
    public Image InkFill;
    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;
    public float Ink { get; private set; }

    public TextMeshProUGUI ProgressLabel;

    public void Reset() {
        Ink = 1;
        ProgressLabel.SetText("100%");
        InkFill.fillAmount = 1;
        Star1.SetActive(true);
        Star2.SetActive(true);
        Star3.SetActive(true);
    }

    public void SetProgress(float percentage) {
        float ratio = Mathf.Clamp(percentage/100, 0, 1);
        Ink = ratio;
        
        ProgressLabel.SetText($"{percentage:0}%");
        InkFill.fillAmount = ratio;

        // Stars are only hidden here and return only in Reset. For example, 50 gives ratio 0.5 and
        // hides Star3, while 20 hides Star2 too. Star1 is never hidden.
        if (ratio < 0.667) {
            Star3.SetActive(false);
        }
        if (ratio < 0.333) {
            Star2.SetActive(false);
        }
    }
}
