/*
 * This draws a running total as digit textures in immediate-mode GUI and flies a coin image from a
 * world object toward the end of those digits. addCoin plays the drop sound, picks the image from
 * the object's child count and converts its position to GUI coordinates. OnGUI grows the image
 * over several calls, then eases it toward the right edge of the digits. GameOver runs only while
 * the static flag is false; it removes the spawn and pause objects and sends score messages
 * carrying sum.
 */
using UnityEngine;

public class MoneyCountEvent : MonoBehaviour {
    public AudioClip Money_DownSound;
    public AudioClip addCointSound;
    public Texture2D unit;
    public float offset = -5f;
    public Vector2 letterSize = new Vector2(20f, 20f);
    public Vector2 coinSize = new Vector2(512f, 108f);
    public int unitLetterCount = 2;
	public float androidScaleKey = 1.5f;
    int sum=0;
    int coinAdd = -1;
    Vector2 point = Vector2.zero;
    Vector2 tmPoint = Vector2.zero;
    float upRange = 0;

    void Start() { }
    void Update() { }
    void OnGUI() {
        Rect letterTransForm = new Rect();
        letterTransForm.width = letterSize.x;
        letterTransForm.height = letterSize.y;

        string sumLetter = sum.ToString();
        for (int i = 0; i < sumLetter.Length; i++) {
            // Digits are spaced letterSize.x plus offset apart, so with the defaults 20 and -5
            // they start at x 0, 15 and 30.
            letterTransForm.x = i * (letterSize.x + offset);
            // The texture is loaded by the digit's own character, for example "7".
            Texture2D letter = (Texture2D)Resources.Load(sumLetter[i].ToString());
            GUI.DrawTexture(letterTransForm, letter);
            // After the loop, tmPoint.x is the right edge of the last digit, which is where the
            // coin flies to.
            tmPoint.x = letterTransForm.x + letterTransForm.width;
        }

        // A zero point means no coin is in flight, so only the digits are drawn.
        if (point == Vector2.zero)
            return;

        Rect coinRect = new Rect();
        // Size follows sin(upRange·π). upRange rises 0.02 per call and stops near 0.86, where sin
        // is about 0.43, after peaking at 1 when upRange is 0.5.
        coinRect.width = coinSize.x * Mathf.Sin(upRange * Mathf.PI);
        coinRect.height = coinSize.y * Mathf.Sin(upRange * Mathf.PI);
        coinRect.x = point.x - coinRect.width / 2;
        coinRect.y = point.y - coinRect.height / 2;
        // The image name is the child count plus "W", so three children load "3W".
        GUI.DrawTexture(coinRect, (Texture2D)Resources.Load(coinAdd.ToString() + "W"));

        if (upRange < 0.85f) {
            upRange += 0.02f;
            return;
        }

        // Each call covers a fraction of the remaining distance, so the coin slows as it nears
        // tmPoint.
        point = Vector2.Lerp(point, tmPoint, Time.deltaTime * 1.5f);
    }

    public void addCoin(Transform t) {
        audio.clip = Money_DownSound;
        audio.Play();
        coinAdd = t.childCount;
        Vector3 fromPoint = camera.WorldToScreenPoint(t.position);
        // Screen y counts up from the bottom and GUI y counts down from the top, which is why y is
        // subtracted from Screen.height.
        point = new Vector2(fromPoint.x, Screen.height - fromPoint.y);
    }

    static public bool gameOver = false;
    public void GameOver() {
        if (gameOver)
            return;
        Destroy(GameObject.FindGameObjectWithTag("spawn"));
        Destroy(GameObject.Find("pause"));
        SendMessage("MouseUpEvent",SendMessageOptions.DontRequireReceiver);
        SendMessage("addScore",sum,SendMessageOptions.DontRequireReceiver);
        SendMessage("fetchAchievement",sum,SendMessageOptions.DontRequireReceiver);
        gameOver = true;
    }
}
