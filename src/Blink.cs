/*
 * Makes the Image on the same GameObject, or failing that its Text, fade in and out by rewriting
 * the color's alpha every frame; the Image wins when both are present.
 */
using UnityEngine;
using UnityEngine.UI;

public class Blink : MonoBehaviour
{

    enum ObjType {
        TEXT,
        IMAGE
    }

    public float  speed = 1.0f;

    private Text  text;
    private Image image;

    float time;

    ObjType thisObjType;

    void Start()
    {
        if(gameObject.GetComponent<Image>())
        {
            thisObjType = ObjType.IMAGE;
            image = gameObject.GetComponent<Image>();
        }
        else if(gameObject.GetComponent<Text>())
        {
            thisObjType = ObjType.TEXT;
            text = gameObject.GetComponent<Text>();
        }
    }

    void Update ()
    {
        if(thisObjType == ObjType.IMAGE)
        {
            image.color = GetAlphaColor(image.color);
        }
        else if(thisObjType == ObjType.TEXT)
        {
            text.color = GetAlphaColor(text.color);
        }
        
    }

    /// <summary>
    /// 色のアルファ値を変更して点滅させる
    /// </summary>
    /// <param name="color">対象のColor</param>
    /// <returns>アルファ値が変更されたColor</returns>
    Color GetAlphaColor(Color color)
    {
        // The phase grows by 5 × speed per second and the sine maps it to alpha 0..1, so at speed
        // 1 one full blink takes 2π/5 ≈ 1.26 s.
        time += Time.deltaTime * 5.0f * speed;
        color.a = (Mathf.Sin(time)*0.5f)+0.5f;
        return color;
    }
}
