/*
 * Slides a layered pause background sideways. Awake records each layer's resting X. OpenningShow
 * activates the object and animates every layer in from a point left of its rest position, by 100,
 * 100, 90, 80 and 50 units, over 0.3, 0.4, 0.4, 0.35 and 0.35 seconds. SetUpdate(true) makes the
 * tweens ignore Time.timeScale, and the snapping flag keeps positions on whole units. MoveBG kills
 * running tweens without completing them, then moves the layers to those offsets when direct is 1,
 * or back to rest for any other value.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class PauseMenuBackground : MonoBehaviour
{
    public GameObject TransparentBG;
    public GameObject BGLayer_1;
    public GameObject BGLayer_2;
    public GameObject BGLayer_3;
    public GameObject BGLayer_4;

    private float TransBGPosition;
    private float positionLayer_1;
    private float positionLayer_2;
    private float positionLayer_3;
    private float positionLayer_4;

    private int gap_1 = 100;
    private int gap_2 = 90;
    private int gap_3 = 80;
    private int gap_4 = 50;

    private float duration = 0.3f;
    private float duration2 = 0.4f;
    private float duration3 = 0.35f;
    private List<Tweener> tweeners;

    void Awake()
    {
        // These resting positions must be read before any tween moves the layers, because every
        // later target is measured from them.
        TransBGPosition = TransparentBG.transform.localPosition.x;
        positionLayer_1 = BGLayer_1.transform.localPosition.x;
        positionLayer_2 = BGLayer_2.transform.localPosition.x;
        positionLayer_3 = BGLayer_3.transform.localPosition.x;
        positionLayer_4 = BGLayer_4.transform.localPosition.x;
    }

    // Use this for initialization
    void Start()
    {

    }

    public void OpenningShow()
    {
        gameObject.SetActive(true);
        if (tweeners == null) tweeners = new List<Tweener>();
        // From() makes the given value the start, so a layer resting at x = 0 jumps to -100 and
        // slides back to 0.
        tweeners.Add(TransparentBG.transform.DOLocalMoveX(TransBGPosition - 100, duration, true).From().SetUpdate(true));
        tweeners.Add(BGLayer_1.transform.DOLocalMoveX(positionLayer_1 - gap_1, duration2, true).From().SetUpdate(true));
        tweeners.Add(BGLayer_2.transform.DOLocalMoveX(positionLayer_2 - gap_2, duration2, true).From().SetUpdate(true));
        tweeners.Add(BGLayer_3.transform.DOLocalMoveX(positionLayer_3 - gap_3, duration3, true).From().SetUpdate(true));
        tweeners.Add(BGLayer_4.transform.DOLocalMoveX(positionLayer_4 - gap_4, duration3, true).From().SetUpdate(true));
    }

    /// <summary>
    /// For example, with layer 1 resting at 0, direct = 1 moves it to -100 and direct = 0 moves it
    /// back to 0.
    /// </summary>
    public void MoveBG(int direct)
    {
        if (tweeners != null && tweeners.Count > 0)
        {
            for (var i = 0; i < tweeners.Count; i++)
            {
                tweeners[i].Kill(false);
            }
            tweeners.Clear();
        }
        if (tweeners == null) tweeners = new List<Tweener>();
        if (direct == 1)
        {
            tweeners.Add(TransparentBG.transform.DOLocalMoveX(TransBGPosition - 100, duration, true).SetUpdate(true));
            tweeners.Add(BGLayer_1.transform.DOLocalMoveX(positionLayer_1 - gap_1, duration2, true).SetUpdate(true));
            tweeners.Add(BGLayer_2.transform.DOLocalMoveX(positionLayer_2 - gap_2, duration2, true).SetUpdate(true));
            tweeners.Add(BGLayer_3.transform.DOLocalMoveX(positionLayer_3 - gap_3, duration3, true).SetUpdate(true));
            tweeners.Add(BGLayer_4.transform.DOLocalMoveX(positionLayer_4 - gap_4, duration3, true).SetUpdate(true));
        }
        else
        {
            tweeners.Add(TransparentBG.transform.DOLocalMoveX(TransBGPosition, duration, true).SetUpdate(true));
            tweeners.Add(BGLayer_1.transform.DOLocalMoveX(positionLayer_1, duration2, true).SetUpdate(true));
            tweeners.Add(BGLayer_2.transform.DOLocalMoveX(positionLayer_2, duration2, true).SetUpdate(true));
            tweeners.Add(BGLayer_3.transform.DOLocalMoveX(positionLayer_3, duration3, true).SetUpdate(true));
            tweeners.Add(BGLayer_4.transform.DOLocalMoveX(positionLayer_4, duration3, true).SetUpdate(true));
        }
    }
}
