/*
 * Makes the _TintColor alpha of every child renderer bounce between 0 and 1 after an optional
 * delay. It deactivates the object once a duration of 0.01 or more has elapsed, and disabling the
 * object restores full alpha.
 */
using UnityEngine;

public class AlphaFlash : MonoBehaviour
{
    [Range(0.5f,10)]
    public float speed = 3;
    /// <summary>
    /// 延迟启动时间
    /// </summary>
    public float delayStart;
    /// <summary>
    /// 作用持续时间
    /// </summary>
    public float duration;

    private Renderer[] subRenderers;
    private float alpha = 1;
    private bool isIncrease;
    private Color color;
    private float startTime;
    
    void Awake()
    {
        subRenderers = transform.GetComponentsInChildren<Renderer>();
    }

    void OnEnable()
    {
        startTime = Time.time;
    }

    /// <summary>
    /// Restarts the delay and duration clock from now, for objects that stay enabled.
    /// </summary>
    public void Reset(float delay)
    {
        delayStart = delay;
        startTime = Time.time;
    }

    public void Reset(float delay, float duration)
    {
        delayStart = delay;
        this.duration = duration;
        startTime = Time.time;
    }

    void OnDisable()
    {
        SetAlpha(1);
    }

    /// <summary>
    /// Reading rend.material gives each renderer its own material instance, so the shared material
    /// stays unchanged; inactive children and materials without _TintColor are skipped.
    /// </summary>
    void SetAlpha(float alpha)
    {
        foreach (Renderer rend in subRenderers)
        {
            if (rend.gameObject.activeSelf && rend.material.HasProperty("_TintColor"))
            {
                color = rend.material.GetColor("_TintColor");
                color.a = alpha;
                rend.material.SetColor("_TintColor", color);
            }
        }
    }

    void Update()
    {
        if (Time.time < startTime + delayStart)
        {
            return;
        }
        if (duration >= 0.01f && Time.time > startTime + delayStart + duration)
        {
            gameObject.SetActive(false);
            return;
        }
        // Alpha moves speed units per second, so at speed 3 a fade from 1 to 0 takes about 0.33
        // seconds.
        if(isIncrease)
        {
            alpha += Time.deltaTime * speed;
            if (alpha >= 1)
            {
                alpha = 1;
                isIncrease = false;
            }
        }
        else
        {
            alpha -= Time.deltaTime * speed;
            if (alpha <= 0)
            {
                alpha = 0;
                isIncrease = true;
            }
        }
        SetAlpha(alpha);
    }
}
