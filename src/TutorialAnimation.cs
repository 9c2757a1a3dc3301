/*
 * Moves a pencil along a LineRenderer's points, one point per frame plus an optional per-frame
 * delay. After the last point it hides the pencil and waits DelaySeconds before starting over. The
 * loop starts in Awake and runs until StopAnimation clears the flag. Remove destroys the text
 * object and the line component, after which StepPoint returns without moving the pencil.
 */
using System.Threading.Tasks;
using UnityEngine;

public class TutorialAnimation : MonoBehaviour
{
    public Transform Pencil;
    public GameObject Text;
    public LineRenderer Line;
    public float DelayPerFrameSeconds;
    public float DelaySeconds = 1.2f;
    private int _pointPointer;
    private bool _animating;

    private void Awake()
    {
        _animating = true;
        StartAnimation();
    }

    private void StartAnimation()
    {
        StartAnimationInternal();
    }

    private async void StartAnimationInternal()
    {
        // The flag is checked only between steps, so a stop takes effect after the current step
        // and its waits.
        while (_animating)
        {
            await StepPoint();

            await new WaitForEndOfFrame();

            if (DelayPerFrameSeconds > 0)
            {
                await new WaitForSecondsRealtime(DelayPerFrameSeconds);
            }
        }
    }

    public void StopAnimation()
    {
        Pencil.gameObject.SetActive(false);
        _animating = false;
    }

    private async Task StepPoint()
    {
        if (Line == null)
        {
            return;
        }

        if (Line.positionCount == 0)
        {
            return;
        }

        // _pointPointer holds the next index: with 4 points it shows 0, 1, 2, then at 3 resets to
        // 0, hides the pencil and waits.
        var position = Line.GetPosition(_pointPointer);

        Pencil.position = position;
        if (_pointPointer < Line.positionCount - 1)
        {
            Pencil.gameObject.SetActive(true);
            _pointPointer++;
        }
        else
        {
            _pointPointer = 0;
            Pencil.gameObject.SetActive(false);
            await new WaitForSecondsRealtime(DelaySeconds);
        }
    }

    public void Remove()
    {
        Destroy(Text);
        Destroy(Line);
    }
}
