using UnityEngine;
using DG.Tweening;

/// <summary>
/// Дает возможность скейлить объекты через металлическую сетку  DG.Tweening
/// Объекты должны быть в ui a worldspace
/// Для нового объекта нужно прикрепить скрипт , внести значения и выбрать нужные параметры
/// </summary>
public class ScaleObject : MonoBehaviour
{ 
    public LoopType type;
    /// <summary>
    /// Тип анимации может быть Yoyo или Restart 
    /// (описание параметров смотреть на офф. сайте)
    ///  http://dotween.demigiant.com/documentation.php?api=Looping
    /// </summary>
    public RectTransform sclaebleTransform;
    /// <summary>
    /// Absolute uniform target for DOScale. With endScale 1.2 and Yoyo, a scale-1 object pulses
    /// between 1 and 1.2.
    /// </summary>
    public float endScale;
    public float duration;
    private Tween tween;

    [HideInInspector]
    public bool isScaling = false;
    //seve scale before strtscale
    public Vector3 origScale = Vector3.zero;

    public bool isSacleOnStart = true;

    private void Start()
    {
        Debug.Log("scaler start");
        if (isSacleOnStart)
        {
            // -1 loops forever. SetUpdate(true) runs the tween on unscaled time, so it keeps
            // pulsing while Time.timeScale is 0.
            tween = sclaebleTransform.DOScale(endScale, duration).SetLoops(-1, type).SetUpdate(true);
            isScaling = true;
        }
    }

    private void OnDestroy()
    {
        Debug.Log("scaler OnDestroy");
        StopScale();
    }

    [ContextMenu("DoScale")]
    public void DoScale()
    {
        Debug.Log("scaler DoScale");

        // The first call records the current scale. When it was already recorded, the scale
        // restarts from one.
        if (origScale != sclaebleTransform.localScale)
        {
            origScale = sclaebleTransform.localScale;
        }
        else
        {
            sclaebleTransform.localScale = Vector3.one;
        }

        tween = sclaebleTransform.DOScale(endScale, duration).SetLoops(-1, type);
        isScaling = true;
        tween = sclaebleTransform.DOBlendableScaleBy(Vector3.one * endScale, duration);
    }

    [ContextMenu("StopScale")]
    public void StopScale()
    {
        Debug.Log("StopScale");
        // The tween is null when Start skipped scaling and DoScale never ran.
        if (tween != null)
        {
           sclaebleTransform.DOKill();
        }
        isScaling = false;
        // Killing a tween leaves the scale wherever it stopped. After this call the scale is
        // always Vector3.one.
        SetDefaultScale();
    }

    /// <summary>
    /// Задаёт дефолтный скейл (Vector3.one)
    /// </summary>
    public void SetDefaultScale()
    {
         Debug.Log("scaler SetDefaultScale");
        if (origScale != Vector3.zero)
        {
            sclaebleTransform.localScale = origScale;
        }
        else
        {
            sclaebleTransform.localScale = Vector3.one;
        }
        sclaebleTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// Restarts from scale one. Unlike the tween in Start, this loop follows Time.timeScale.
    /// </summary>
    public void ResetScale()
    {
    	 Debug.Log("scaler ResetScale");
        sclaebleTransform.DOKill();
        sclaebleTransform.localScale = origScale = Vector3.one;
        tween = sclaebleTransform.DOScale(endScale, duration).SetLoops(-1, type);
    }
}
