using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

[Serializable]
public class BugReportData {
	/// <summary>
	/// Set in UTC, so times from different devices compare directly.
	/// </summary>
	public System.DateTime time;  // 에러발생 시간
	public string errorClass; // 예외 클래스
	public string errorMessage; // 예외 메시지
	public string stackTrace; // 스택 추적
	public string device;
	/// <summary>
	/// False when created; set by whatever uploads the report.
	/// </summary>
	public bool uploaded;
}

[Serializable]
public class BugReport {
	public List<BugReportData> reports;
}



[System.Serializable]
public class BugReportManager : MonoBehaviour {
	private static BugReportManager instance = null;
	
	public static BugReportManager Instance()
	{
		if(instance == null)
			instance = FindObjectOfType (typeof(BugReportManager)) as BugReportManager;
		
		return instance;
	}
	
	public string regexString;
	public BugReport bugReport;
	
	public bool reportBug;
	
	//에러 핸들러 함수를 등록
	public void OnEnable ()
	{
		// Unity allows one log callback; registering here replaces any earlier one until OnDisable
		// clears it.
		Application.RegisterLogCallback( new Application.LogCallback(HandleLog));
	}
	
	//에러 핸들러 함수를 반환
	public void OnDisable ()
	{
		Application.RegisterLogCallback(null);
	}
	
	//에러가 발생했을 때 호출될 핸들러 함수
	public void HandleLog (string logString, string stackTrace, LogType type)
	{
	    // Exception 이 아닌 경우에는 무시
		if( type != LogType.Exception ) return;
		
		// 첫 번째 정규식용 스트링형 변수
		string errorClass = null; // 예외클래스
		string message = null; // 예외메시지
		
		// regexString must define named groups "errorClass" and "message"; a missing group gives
		// an empty value.
		Regex extractErrorClassMessage = new Regex( regexString );
		Match match = extractErrorClassMessage.Match( logString ); // 지정된 입력 문자열에 정규식을 적용
		if( match.Success ) {
			errorClass = match.Groups["errorClass"].Value;
			message = match.Groups["message"].Value.Trim();
		} else {
			// When the pattern does not match, the whole log line becomes the class and the
			// message stays null.
			errorClass = logString;
		}
		
		// 정상적으로 정규식을 구했을 때는	예외클래스/예외메시지를 일렬 변수에 넣어 기억, 그렇지 못한 경우엔 로그의 문자열을 그대로 사용
		BugReportData bugReportData = new BugReportData();
		bugReportData.errorClass = errorClass;
		bugReportData.errorMessage = message;
		bugReportData.stackTrace = stackTrace;
		bugReportData.time = System.DateTime.UtcNow;
		bugReportData.uploaded = false;
		bugReportData.device = SystemInfo.deviceUniqueIdentifier;
		// Reports accumulate in memory with no limit; reports must be non-null before the first
		// exception.
		bugReport.reports.Add (bugReportData);
	}

	public void Awake ()
	{
		// Kept across scene loads so exceptions in later scenes are still recorded.
		DontDestroyOnLoad(this);
	}
	
	public void Start ()
	{
	}
	
	public void Main ()
	{
	}
}
