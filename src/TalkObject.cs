/*
 * Makes a hidden label one block above the parent and shows a countdown on it. SetTime clamps the
 * seconds to 0 or more and the fraction to 0–1, writes them as hours:minutes:seconds and a whole
 * percent, then shows the label.
 */
using UnityEngine;

// The bubble above a building that shows its upgrade countdown.
public class TalkObject
{
    public UILabel Label;
    public int Seconds;
    public float Percent;

    public TalkObject(Transform parent)
    {
        GameObject go = new GameObject("TalkObject");
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(0f, GlobalFunction.BLOCK_SIZE, 0f);
        this.Label = go.AddComponent<UILabel>();
        go.SetActive(false);
    }

    public bool TimeActive
    {
        get { return this.Label != null && this.Label.gameObject.activeSelf; }
        set
        {
            if (this.Label != null)
            {
                this.Label.gameObject.SetActive(value);
            }
        }
    }

    public void SetTime(int seconds, float percent)
    {
        this.Seconds = Mathf.Max(seconds, 0);
        this.Percent = Mathf.Clamp01(percent);
        if (this.Label == null)
        {
            return;
        }
        // Hours do not wrap: 3725 seconds at 0.456 gives 01:02:05 45%, with the percent rounded
        // down.
        this.Label.text = string.Format("{0:00}:{1:00}:{2:00} {3}%", this.Seconds / 3600, this.Seconds / 60 % 60, this.Seconds % 60, Mathf.FloorToInt(this.Percent * 100f));
        this.TimeActive = true;
    }
}
