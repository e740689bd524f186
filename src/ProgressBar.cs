using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 进度条工具类
/// </summary>
public class ProgressBar : MonoBehaviour
{
    /// <summary>
    /// 拉伸方向枚举
    /// </summary>
    public enum StretchType
    {
        Width,
        Height
    }
    /// <summary>
    /// 最小长度
    /// </summary>
    public int minLength;
    /// <summary>
    /// 最大长度
    /// </summary>
    public int maxLength;
    /// <summary>
    /// 当前长度类型
    /// </summary>
    public StretchType stretchType;
    //变换属性实例
    private RectTransform m_RectTransform;
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        //获取变换属性
        m_RectTransform = GetComponent<RectTransform>();
    }
    /// <summary>
    /// 设置进度
    /// </summary>
    /// <param name="value">进度值</param>
    public void SetProgress(float value)
    {
        // Equal lengths would give a zero range, so the call is rejected with a warning and the
        // size stays unchanged.
        if (maxLength <= minLength)
        {
            Debug.LogWarning("ProgressBar maxLength less than minLength");
            return;
        }
        //获取进度条长度值
        float progressValue = Mathf.Clamp01(value);
        //通过枚举值,设置当前的UI进度条的宽度或者高度,通过当前的最大长度最小长度进行插值
        if (stretchType == StretchType.Width)
        {
            // Linear between the limits: with min 20, max 220 and value 0.5, the width becomes
            // 120.
            m_RectTransform.sizeDelta = new Vector2(progressValue * (maxLength - minLength) + minLength, m_RectTransform.sizeDelta.y);
            //控制宽度
        }
        else if (stretchType == StretchType.Height)
        {
            m_RectTransform.sizeDelta = new Vector2(m_RectTransform.sizeDelta.x, progressValue * (maxLength - minLength) + minLength);
            //控制高度
        }
    }
}
