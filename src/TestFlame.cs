/*
 * Shows frames per second on the attached Text. It counts frames and, once at least
 * m_UpdateShowDeltaTime real seconds have passed, divides the count by the elapsed time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestFlame : MonoBehaviour
{
    Text ShowText;                      // 显示FPS的文本
    float m_LastUpdateShowTime = 0f;    // 上一次更新帧率的时间;

    /// <summary>
    /// 0.01 seconds is shorter than most frames, so the display usually updates every frame.
    /// </summary>
    float m_UpdateShowDeltaTime = 0.01f;// 更新帧率的时间间隔;

    int m_FrameUpdate = 0;              // 帧数;
    float m_FPS = 0;                    // 帧率
    void Start()
    {
        ShowText = GetComponent<Text>();
        m_LastUpdateShowTime = Time.realtimeSinceStartup;
    }
    void Update()
    {

        m_FrameUpdate++;
        if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
        {
            // For example, 3 frames in 0.05 seconds shows 60.
            m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);
            m_FrameUpdate = 0;
            m_LastUpdateShowTime = Time.realtimeSinceStartup;

            ShowText.text = m_FPS.ToString();
        }
    }
}
