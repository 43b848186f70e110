/*
 * A Unity test screen that drives a VELLAVANModule instance from on-screen buttons and text
 * fields. Awake initializes the module with appID, registers four result callbacks and works out
 * the button rectangles from the screen size. OnGUI draws the buttons and the editable fields.
 * Each callback copies its two result codes and its string into public fields, and Update writes
 * the two codes into scene GUIText labels every frame.
 */
using UnityEngine;

public class VELLAVANModuleTest : MonoBehaviour {
	private const string _title = "";
	
	//전역 변수 선언
	public VELLAVANModule vellavan;
	private float dtime;
	private float ctime;
	
	public string appID; 
	public string PID;
	public string pName;
	public string tID;	//거래 번호
	public string info;
	
	/// <summary>
	/// Written by every receiver callback and read by Update each frame for display.
	/// </summary>
	public int err_h;
	public int err_l;
	public string result;
	
	private int screen_x;
	private int screen_y;
	private int border;
	
	private int bt_interval;
	private int bt_width;
	private int bt_height;
	/// <summary>
	/// Each button array holds x, y, width and height in that order, matching the Rect constructor
	/// used in OnGUI.
	/// </summary>
	private int[] bt_PopPurchaseDlg;
	private int[] bt_callSendItemWhileAuth;
	private int[] bt_callSendItemUse;
	private int[] bt_callSendItemAuth;
	
	private GUIText errh;
	private GUIText errl;
	private GUIText rslt;
	
	private int eh = 0;
	private int el = 0;
	private string value; 
	 
	// Use this for initialization
	void Awake() {
		// The module is assigned in the Inspector; when it is left null, Awake logs and returns
		// before any layout or GUIText lookup runs.
		if(vellavan == null)
		{
			Debug.Log("VELLAVANModule is null");
			return;
		}
		// Uses the appID set in the Inspector at startup; the other two arguments are null and 0
		// here and in every button handler.
		vellavan.initialize(appID, null, 0);
		// All four callbacks share the delegate type VELLAVANModule.P_Reciver, which takes two
		// result codes and a string.
		vellavan.setReceiver_success(new VELLAVANModule.P_Reciver(reciver_success));
		vellavan.setReceiver_cancel(new VELLAVANModule.P_Reciver(reciver_cancel));
		vellavan.setReceiver_error(new VELLAVANModule.P_Reciver(reciver_error));
		vellavan.setReceiver_wait(new VELLAVANModule.P_Reciver(reciver_wait));

		dtime = (3f/2f);
		ctime = 0f;
		
		// Screen size is read only here, so the layout stays fixed at the size Awake saw.
		screen_x = Screen.width;
		screen_y = Screen.height;
		border = 10;
		
		bt_interval = 1;
		bt_width = 1;
		bt_height = 13;
		bt_PopPurchaseDlg = new int[4];
		bt_callSendItemWhileAuth = new int[4];
		bt_callSendItemUse = new int[4];
		bt_callSendItemAuth = new int[4];
		
		bt_PopPurchaseDlg[0] = (20);
		bt_PopPurchaseDlg[1] = (100+(bt_interval));
		// Width is the screen minus a 20-pixel margin on each side, divided by bt_width of 1;
		// height is one thirteenth of the screen by integer division. For an 800x480 screen that
		// gives width 760 and height 36, with the four buttons at y = 101, 152, 203 and 254.
		bt_PopPurchaseDlg[2] = ((screen_x-bt_PopPurchaseDlg[0]-bt_PopPurchaseDlg[0])/bt_width);
		bt_PopPurchaseDlg[3] = (screen_y/bt_height);
			
		bt_callSendItemWhileAuth[0] = (20);
		bt_callSendItemWhileAuth[1] = (150+(bt_interval)+(bt_interval));
		bt_callSendItemWhileAuth[2] = ((screen_x-bt_callSendItemWhileAuth[0]-bt_callSendItemWhileAuth[0])/bt_width);
		bt_callSendItemWhileAuth[3] = (screen_y/bt_height);
	
		bt_callSendItemUse[0] = (20);
		bt_callSendItemUse[1] = (200+(bt_interval)+(bt_interval)+(bt_interval));
		bt_callSendItemUse[2] = ((screen_x-bt_callSendItemUse[0]-bt_callSendItemUse[0])/bt_width);
		bt_callSendItemUse[3] = (screen_y/bt_height);
		bt_callSendItemAuth[0] = (20);
		bt_callSendItemAuth[1] = (250+(bt_interval)+(bt_interval)+(bt_interval)+(bt_interval));
		bt_callSendItemAuth[2] = ((screen_x-bt_callSendItemAuth[0]-bt_callSendItemAuth[0])/bt_width);
		bt_callSendItemAuth[3] = (screen_y/bt_height);
		
		// Scene objects named err_h_v, err_l_v and result_v must exist, since GameObject.Find
		// returns null for a missing name and GetComponent would then throw.
		errh = GameObject.Find("err_h_v").GetComponent<GUIText>();
		errl = GameObject.Find("err_l_v").GetComponent<GUIText>();
		rslt = GameObject.Find("result_v").GetComponent<GUIText>();
	}

	void OnGUI() {
		// The frame box is inset by border (10) on every side, so it spans screen_x-20 by
		// screen_y-20.
		GUI.Box(new Rect(border, border, (screen_x - border - border), (screen_y - border - border)), string.Empty);
		
		if (GUI.Button( new Rect(bt_PopPurchaseDlg[0],bt_PopPurchaseDlg[1],bt_PopPurchaseDlg[2],bt_PopPurchaseDlg[3]), "callPopPurchaseDlg")) {
			// Re-initializing before each call makes the button use whatever appID is currently
			// typed in the field.
			vellavan.initialize(appID, null, 0); 
			vellavan.callPopPurchaseDlg(PID, pName, pName, info);
		}
		
		if (GUI.Button( new Rect(bt_callSendItemWhileAuth[0],bt_callSendItemWhileAuth[1],bt_callSendItemWhileAuth[2],bt_callSendItemWhileAuth[3]), "callSendItemWhileAuth")) {
			vellavan.initialize(appID, null, 0);
			vellavan.callSendItemWhileAuth();
		}
		
		if (GUI.Button ( new Rect(bt_callSendItemUse[0],bt_callSendItemUse[1],bt_callSendItemUse[2],bt_callSendItemUse[3]), "callSendItemUse")) {
			vellavan.initialize(appID, null, 0);
			vellavan.callSendItemUse(PID);
			//동작 시킬때 마다 AppID 리셋시키도록 편의상 처리
		}

		if (GUI.Button ( new Rect(bt_callSendItemAuth[0],bt_callSendItemAuth[1],bt_callSendItemAuth[2],bt_callSendItemAuth[3]), "callSendItemAuth")) {
			vellavan.initialize(appID, null, 0); 
			vellavan.callSendItemAuth(PID);
		}
		
		// Fields sit in the right third of the screen at x = screen_x - screen_x/3 (534 for an
		// 800-wide screen), in rows 20 pixels apart from y 15, each capped at 25 characters.
		// Assigning the returned string back keeps edits between frames.
		appID = GUI.TextField(new Rect(screen_x - (screen_x / 3), 15, 200, 20), appID, 25); 
		PID = GUI.TextField(new Rect(screen_x - (screen_x / 3), 35, 200, 20), PID, 25); 
		pName = GUI.TextField(new Rect(screen_x - (screen_x / 3), 55, 200, 20), pName, 25); 
		tID = GUI.TextField(new Rect(screen_x - (screen_x / 3), 75, 200, 20), tID, 25); 
		info = GUI.TextField(new Rect(screen_x - (screen_x / 3), 95, 200, 20), info, 25); 
	}

	void Update() {
		// Runs every frame, so the labels show the codes from the most recent callback of any
		// kind.
		errh.text="error H : "+err_h;
		errl.text="error L : "+err_l;
	}
	
	/// <summary>
	/// Success, cancel and error differ only in their log message; all overwrite the same three
	/// fields, so the last callback to arrive wins.
	/// </summary>
	public void reciver_success(int iResultCodeH, int iResultCodeL, string value) {
		Debug.Log("reciver_success is call");
		err_h = iResultCodeH;
		err_l = iResultCodeL;
		result = value;
	}

	public void reciver_cancel(int iResultCodeH, int iResultCodeL, string value) {
		Debug.Log("reciver_cancel is call");
		err_h = iResultCodeH;
		err_l = iResultCodeL;
		result = value;
	}

	public void reciver_error(int iResultCodeH, int iResultCodeL, string value) {
		Debug.Log("reciver_error is call");
		err_h = iResultCodeH;
		err_l = iResultCodeL;
		result = value;
	}
	
	/// <summary>
	/// Same as the other receivers, but without a log line.
	/// </summary>
	public void reciver_wait(int iResultCodeH, int iResultCodeL, string value) {
		err_h = iResultCodeH;
		err_l = iResultCodeL;
		result = value;
	}


}
