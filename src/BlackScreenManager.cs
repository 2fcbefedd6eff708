using UnityEngine;
using UnityEngine.UI;




/// <summary>
/// Persistent full-screen fade. fadeValue runs from 0 (clear) to 1 (black) and becomes the
/// overlay's alpha; it and done are static, so only the first instance is kept and a later one
/// from a reloaded scene is destroyed.
/// </summary>
public class BlackScreenManager : MonoBehaviour
{
    public static BlackScreenManager instance;
    public Canvas canvas;
    public Image fadeImage;
    public static float fadeValue;
    public float fadeSpeed;
    public static bool done;
    public bool fadeFromBlack;
    public bool fadeToBlack;

    void Awake()
    {
        if (instance != null && instance != this) { Destroy(gameObject); return; }
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        done = false;
        if (fadeFromBlack)
        {
            // If both flags are set, FadeToBlack runs last and overrides this.
            FadeFromBlack(fadeSpeed);
        }
        if (fadeToBlack)
        {
            FadeToBlack(fadeSpeed);
        }
    }



    // Update is called once per frame
    void Update()
    {
        if (done) return;
        // fadeSpeed is in units per second, so a 2-second fade uses 0.5 and alpha reaches 255
        // after 2 s.
        fadeValue += fadeSpeed * Time.deltaTime;
        if (fadeSpeed < 0)
        {
            if (fadeValue <= 0)
            {
                fadeValue = 0;
                done = true;
                // The canvas is hidden only once fading from black completes; a fade to black
                // leaves the screen covered.
                canvas.gameObject.SetActive(false);
            }
        }
        if (fadeSpeed > 0)
        {
            if (fadeValue >= 1)
            {
                fadeValue = 1;
                done = true;
            }
        }
        Fade();
    }

    public void FadeToBlack(float time)
    {
        canvas.gameObject.SetActive(true);
        fadeValue = 0;
        // time is in seconds; 0 gives an infinite speed, so the fade finishes on the next frame.
        fadeSpeed = 1.0f / time;
        done = false;
    }

    public void FadeFromBlack(float time)
    {
        canvas.gameObject.SetActive(true);
        fadeValue = 1;
        fadeSpeed = -(1.0f / time);
        done = false;
    }

    void Fade()
    {
        Color32 screenFadeImageColor = instance.fadeImage.color;
        // Keeps the image's RGB and rewrites only alpha; a value of 0.5 gives 127.
        screenFadeImageColor = new Color32(screenFadeImageColor.r, screenFadeImageColor.g, screenFadeImageColor.b, (byte)(fadeValue * 255));
        instance.fadeImage.color = screenFadeImageColor;
    }

    public void SetFade(float value)
    {
        canvas.gameObject.SetActive(true);
        fadeValue = value;
        Fade();
    }
}
