/*
 * Animates a reward marker on timers set by StartMove. It starts on the given grid cell, moves at
 * 0.2 s, grows at 0.4 s, fades from 0.75 s over 0.25 s and destroys itself at 1.1 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardMover : MonoBehaviour 
{
    private Image img;
    private Text text;

    public void Awake() {
        // Caches the first child Image and Text so FadeOut can fade both.
        img = GetComponentInChildren<Image>();
        text = GetComponentInChildren<Text>();
    }

    public void StartMove(Point2 spawnPos)
    {
        Vector3 startPos = BaseGrid.Instance.Cells[spawnPos.X, spawnPos.Y].transform.GetComponent<RectTransform>().position;
        transform.position = startPos;

        Invoke("Move", 0.2f);
        Invoke("Scale", 0.4f);
        Invoke("FadeOut", 0.75f);

        Invoke("TweenComplete", 1.1f);
    }

    void Move()
    {

        // The move has a fixed length, a third of the canvas width, tilted from straight up toward
        // the horizontal centre by atan(horizontal distance / length).
        Rect canvasRect = GameObject.Find("Canvas").GetComponent<Canvas>().pixelRect;
        Vector2 center = canvasRect.center;
        float adjacent = System.Math.Abs(transform.position.x-center.x);
        float withSpotlight = canvasRect.width/3f;
        float moveAngle = (float)System.Math.Atan(adjacent/withSpotlight);
        Vector2 ratio = new Vector2((float)System.Math.Sin(moveAngle),(float)System.Math.Cos(moveAngle));   
        Vector2 hypotenuse = ratio*withSpotlight;
        // A canvas width of 900 gives a length of 300; a marker 300 px left of centre gets 45
        // degrees and moves about (212, 212).
        hypotenuse.x *= transform.position.x < center.x? 1 : -1;

        iTween.MoveBy(gameObject, iTween.Hash(
            "x",            hypotenuse.x,
            "y",            hypotenuse.y,
            "time",         1,
            "easeType",     iTween.EaseType.easeInOutQuad
            ));
    }

    void Scale()
    {
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale",    Vector3.one * 1.4f,
            "time",     0.7f,
            "easeType", iTween.EaseType.easeInOutQuad
                       ));
    }

    void FadeOut()
    {
        img.CrossFadeAlpha(0, 0.25f, false);
        text.CrossFadeAlpha(0, 0.25f, false);
    }

    void TweenComplete()
    {
        Destroy(gameObject);
    }
}
