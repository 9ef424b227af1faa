/*
 * Copies every Unity log message into a UI text that other code reaches through a static Instance.
 * The handler is subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoggerView : MonoBehaviour {

	public static LoggerView Instance;

	// Use this for initialization
	void Awake () {

		Instance = this;
	}

	//启用时注册事件
	void OnEnable () {
		Application.logMessageReceived+=HandleLog;
	}


	//当前用来显示Log的文本
	[SerializeField]
	private Text log_text;
	/// <summary>
	/// Falls back to the child named LogText when no text was assigned in the inspector.
	/// </summary>
	private Text LogText
	{
		get{
			if (log_text != null)
				return log_text;

			log_text = transform.Find ("LogText").GetComponent<Text> ();

			return log_text;
		}
	}


	//清理log文本
	public void CleanLog(){
		LogText.text = string.Empty;
	}


	//禁用时卸载事件
	void OnDisable(){
		Application.logMessageReceived-=HandleLog;
	}


	//事件回调
	void HandleLog(string logString, string stackTrace, LogType type){
		Log (logString);
	}



	//添加log辅助方法
	public void Log(object logString){

		// The text is wiped at 1000 characters rather than trimmed.
		if (LogText.text.Length >= 1000)
			LogText.text = string.Empty;


		LogText.text += (logString + "\n");
	}
}
