/*
 * On-screen keyboard that edits one string for one bound text field and copies it into a slot of
 * MyInfo.m_val. Start finds every key object by its scene name, caches it, and hides the keyboard.
 * ShowKeyboard then binds the field, the MyInfo slot, the length limits and the input type, and
 * shows the keyboard. Each key press reaches OnClick, which edits m_inputValue, clears a one-shot
 * shift and calls UpdateValue to revalidate, store and redraw the text. OnReturn hides the
 * keyboard, unbinds the field and hands control back through the return delegate or by moving the
 * parent.
 */
using UnityEngine;

public class Keyboard : MonoBehaviour
{
	/// <summary>
	/// Index 0 holds the letter keys and index 1 the number keys, matching KM_ALPHABET and KM_NUM
	/// in SetMode.
	/// </summary>
	public GameObject[] m_btnGroup = new GameObject[2];
		
	private KeyboardKey[] m_btnAlphabet = new KeyboardKey[26];
	private KeyboardKey[] m_btnNumber = new KeyboardKey[10];
	private KeyboardKey[] m_btnVK = new KeyboardKey[9];
	
	/// <summary>
	/// The UIButton of each special key, kept so SetKeyBoardType can enable or disable the
	/// punctuation keys.
	/// </summary>
	private UIButton[] m_goBtnVK = new UIButton[9];
	
	/// <summary>
	/// When true, a plain key appends its shifted value; every key other than shift turns it off
	/// again.
	/// </summary>
	private bool    	m_bShiftOn = false;
		
	// special key
	public const int VK_MODE_ALPHABET = 0;
	public const int VK_MODE_NUM = 1;	
	public const int VK_BAR = 2; 
	public const int VK_UNDER_BAR = 3; 
	public const int VK_AT = 4;
	public const int VK_DOT = 5;
	public const int VK_RETURN = 6;
	public const int VK_BACK_SPACE = 7;
	public const int VK_SHIFT = 8;
	/// <summary>
	/// Bounds the InitUI loop over objects named btnKey_VK_0 to btnKey_VK_8; the special-key arrays
	/// are sized 9 to match.
	/// </summary>
	public const int MAX_VK = 9;
	
	// keyboard column
	private const int KM_ALPHABET = 0;
	private const int KM_NUM = 1;
	private const int MAX_KEY_MODE = 2;
	
	/// <summary>
	/// Letters in keyboard order: positions 0-9 form the first row, 10-18 the second and 19-25 the
	/// third.
	/// </summary>
	private const string KEYBOARD_ALPHABET_SEQ = "qwertyuiopasdfghjklzxcvbnm";
	
	public string		m_inputValue;
	private MyInfo	 	m_myInfo;
	
	private int         m_mode = 0;

	private UIStateToggleBtn m_btnShiftToggle;
	
	/// <summary>
	/// Null while no field is bound; UpdateValue then only revalidates and stores the value.
	/// </summary>
	private UIStateToggleBtn m_textField = null;
	
	/// <summary>
	/// Text longer than this is cut to this length on every update.
	/// </summary>
	private int			m_maxLength = 0;
	private int 		m_minLength = 0;
	
	/// <summary>
	/// Only the last this-many characters are drawn in the field.
	/// </summary>
	private int 		m_maxShowLength = 0;
	private int			m_inputType = 0;
	
	/// <summary>
	/// Result of the last CheckValid, read by IsInputValid.
	/// </summary>
	private bool 		m_bValid = false;
	
	/// <summary>
	/// Slot of MyInfo.m_val that receives the text on every update.
	/// </summary>
	private MyInfo.ARG_VALUE m_idx;
	
	/// <summary>
	/// Moved to (0,0,-5) on return when no return delegate was given.
	/// </summary>
	private Transform 		m_parent = null;
	
	public const int INPUT_TYPE_NORMAL = 0;
	public const int INPUT_TYPE_EMAIL = 1;	
	public const int INPUT_TYPE_PWD = 2;
	// Passed as the minimum length by the callers that name the field's kind.
	public enum TYPE { ALL = 4, EMAIL_ADDR = 5, ALL_LOWERCASE = 6 };
	
	
	void Awake() {
		m_myInfo		= MyInfo.instance;
	}
	
	public delegate void delReturn();
	
	delReturn m_delReturn = null;
	
	// Use this for initialization
	void Start ()
	{
		// InitUI fills the key and special-key arrays that ShowKeyboard and SetKeyBoardType rely
		// on.
		InitValue();
		InitUI();
		Show(false);
		SetMode(KM_ALPHABET);
	}
	
	public bool IsInputValid() {
		return m_bValid;
	}

	/// <summary>
	/// Activates only the button group whose index equals mode and deactivates the other; a mode
	/// outside 0-1 deactivates both.
	/// </summary>
	public void SetMode(int mode) {
		m_mode = mode;
		
		for(int i=0;i<MAX_KEY_MODE;i++) {
			if(m_mode==i) {
				Tools.Activate(m_btnGroup[i].transform,true);
				
			} else {
				Tools.Activate(m_btnGroup[i].transform,false);				
			}
		}
	}
	
	/// <summary>
	/// The fields are assigned before SetKeyBoardType and UpdateValue because both read them; a
	/// defaultString longer than maxLength is cut by the first UpdateValue.
	/// </summary>
	public void ShowKeyboard(Transform parent
				,UIStateToggleBtn txtField
				,MyInfo.ARG_VALUE infoIdx
				,int		maxLength
				,int 		showMaxLength
				,int 		minLength = 0
				,int		inputType = 0
				,string		defaultString = ""
				,float		xPos = 0
				,delReturn  del = null) {
		
		InitValue();
		SetMode(KM_ALPHABET);
		
		m_parent        = parent;
		
		m_textField		= txtField;

		m_maxLength 	= maxLength;
		
		m_maxShowLength = showMaxLength;
		
		m_minLength		= minLength;
		
		m_idx			= infoIdx;

		m_inputType		= inputType;

		m_inputValue  	= defaultString;
		
		m_delReturn		= del;
		
		SetKeyBoardType();
		
		// Only the x position comes from the caller; y and z are fixed.
		this.transform.position = new Vector3(xPos,-0.76f,-10);	
		
		UpdateValue();
		
		Show(true);
	}
	
	/// <summary>
	/// The four punctuation keys are enabled only for email input; any other type value leaves them
	/// as they were.
	/// </summary>
	void SetKeyBoardType() {
		switch(m_inputType) {
		case INPUT_TYPE_NORMAL:
		case INPUT_TYPE_PWD:
			m_goBtnVK[VK_BAR].SetControlState(UIButton.CONTROL_STATE.DISABLED);
			m_goBtnVK[VK_UNDER_BAR].SetControlState(UIButton.CONTROL_STATE.DISABLED);
			m_goBtnVK[VK_AT].SetControlState(UIButton.CONTROL_STATE.DISABLED);
			m_goBtnVK[VK_DOT].SetControlState(UIButton.CONTROL_STATE.DISABLED);
			break;
		case INPUT_TYPE_EMAIL:
			m_goBtnVK[VK_BAR].SetControlState(UIButton.CONTROL_STATE.NORMAL);
			m_goBtnVK[VK_UNDER_BAR].SetControlState(UIButton.CONTROL_STATE.NORMAL);
			m_goBtnVK[VK_AT].SetControlState(UIButton.CONTROL_STATE.NORMAL);
			m_goBtnVK[VK_DOT].SetControlState(UIButton.CONTROL_STATE.NORMAL);
			break;
		}
	}
	
	void CheckValid() {
		int length = m_inputValue.Length;
		if(length>m_maxLength) {
			m_inputValue = m_inputValue.Substring(0,m_maxLength);
		}

		
		m_myInfo.m_val[(int)m_idx] = m_inputValue;
		
		m_bValid = true;
		
		// length
		if(m_minLength>length) {
			m_bValid = false;
			return;
		}
		
		// pattern
		int atPos = m_inputValue.IndexOf("@");
		int dotPos = m_inputValue.LastIndexOf(".");
		
		switch(m_inputType) {
		
		// 기본
		case INPUT_TYPE_NORMAL:
			// Plain text is valid only if it has neither '@' nor '.'.
			if(atPos<0&&dotPos<0) {
				m_bValid = true;
			} else {
				m_bValid = false;				
			}			
			break;
			
		// 이메일	
		case INPUT_TYPE_EMAIL:
			if(atPos>0 && dotPos>atPos) {
				m_bValid = true;
			} else {
				m_bValid = false;
			}					
			break;
		}
	}

	void InitValue() {
		m_inputValue 	= string.Empty;
	}
	
	void InitUI(){
		string strBtn;
		string strKey;
		string strValue;
		string strShiftedValue;
	
		GameObject goBtn = null;
		
		// Character codes 48-57 give the digits '0'-'9' and the names btnKey_0 to btnKey_9.
		for(int i=0;i<10;i++) {
			strKey = ((char)(48+i)).ToString();
			strBtn = "btnKey_" + strKey;
			
			goBtn = GameObject.Find(strBtn);
			
			UIButton btn = (UIButton)goBtn.GetComponent("UIButton");
			btn.whenToInvoke = POINTER_INFO.INPUT_EVENT.RELEASE;
			
			m_btnNumber[i] = (KeyboardKey)goBtn.GetComponent("KeyboardKey");
			
			// Digits 1-5 fill the first row and 6-9 the second, 0.85 apart; e.g. i=6 gives x
			// -2.096 and y -0.08.
			m_btnNumber[i].SetLocalPosition(new Vector3((-2.096f)+((i-1)%5)*0.85f,0.46f-((i-1)/5)*0.54f,-0.1f));
			
			m_btnNumber[i].Set(this);
			m_btnNumber[i].SetValue(strKey, strKey, -1);
		}

		// For i=0 the formula above yields column -1, so 0 is moved after 9: 9 sits at x 0.454 and
		// 0 at 1.304, one step right on the same row.
		m_btnNumber[0].SetLocalPosition(new Vector3(1.304f,-0.08f,-0.1f));
		
		for(int i=0;i<26;i++) {
			// Codes 97-122 give 'a'-'z' and codes 65-90 their uppercase shifted values.
			strKey = ((char)(97+i)).ToString();
			strShiftedValue = ((char)(65+i)).ToString();
			strBtn = "btnKey_" + strKey;
			
			Vector2 v = GetKeyboardAlphabetLocation(strKey);
			
			float gap = 0f;
			// Rows two and three are indented by 0.24 and 0.72; e.g. 'a' is at row 1, column 0, so
			// x = -2.16 + 0.24 = -1.92.
			switch((int)v.y) {
			case 1:	gap = 0.24f; break;
			case 2:	gap = 0.72f; break;
			}

			goBtn = GameObject.Find(strBtn);
			
			UIButton btn = (UIButton)goBtn.GetComponent("UIButton");
			btn.whenToInvoke = POINTER_INFO.INPUT_EVENT.RELEASE;
			
			m_btnAlphabet[i] = (KeyboardKey)goBtn.GetComponent("KeyboardKey");
			
			m_btnAlphabet[i].SetLocalPosition(new Vector3((-2.16f)+gap+v.x*0.48f,
														 0.5389445f-v.y*0.35f,-0.1f));
			
			m_btnAlphabet[i].Set(this);
			// Index -1 sends these keys to the default branch of OnClick.
			m_btnAlphabet[i].SetValue(strKey, strShiftedValue, -1);
		}
		
		for(int i=0;i<MAX_VK;i++) {
			strKey = System.Convert.ToString(i);
			strBtn = "btnKey_VK_" + strKey;
			
			goBtn = GameObject.Find(strBtn);
			
			UIButton btn = (UIButton)goBtn.GetComponent("UIButton");
			if(btn!=null)
				btn.whenToInvoke = POINTER_INFO.INPUT_EVENT.RELEASE;
			
			m_goBtnVK[i] = (UIButton)goBtn.GetComponent("UIButton");
			m_btnVK[i] = (KeyboardKey)goBtn.GetComponent("KeyboardKey");
			
			m_btnVK[i].Set(this);			
			// The key's own index comes back to OnClick as specialKeyIndex.
			m_btnVK[i].SetValue(strKey, strKey,i);
		}
		
		// Shift is both a special key and a toggle whose StateNum OnShift and OnShiftOff read.
		GameObject goShift = GameObject.Find("btnKey_VK_" + System.Convert.ToString(VK_SHIFT));
		m_btnShiftToggle = (UIStateToggleBtn)goShift.GetComponent("UIStateToggleBtn");
	}
	
	
	/// <summary>
	/// Returns (column, row) from the position in KEYBOARD_ALPHABET_SEQ; a key not in it gives
	/// position -1 and lands at row 0, column -1.
	/// </summary>
	Vector2 GetKeyboardAlphabetLocation(string key) {
		int pos = KEYBOARD_ALPHABET_SEQ.IndexOf(key);
		
		int row = 0;
		int col = 0;
		
		if(pos<10)  {
			row = 0;
			col = pos;
		} else if(pos<19) {
			row = 1;
			col = pos-10;
		} else {
			row = 2;
			col = pos-19;
		}
		
		return new Vector2(col,row);
	}


	/// <summary>
	/// strVal holds the unshifted value at 0 and the shifted value at 1. Shift returns early, so
	/// its state lasts until the next key and nothing redraws. Return runs OnReturn first, so the
	/// UpdateValue below runs with no field bound and only revalidates.
	/// </summary>
	public void OnClick(string[] strVal,int specialKeyIndex) {
		switch(specialKeyIndex) {
		case VK_BAR: 	m_inputValue = m_inputValue + "-"; 		break;
		case VK_UNDER_BAR: m_inputValue = m_inputValue + "_";		break;
		case VK_AT: 	m_inputValue = m_inputValue + "@";		break;
		case VK_DOT: 	m_inputValue = m_inputValue + ".";		break;
		case VK_RETURN: OnReturn(); 							break;
		case VK_BACK_SPACE: OnBackSpace(); 							break;
		case VK_MODE_ALPHABET: SetMode(KM_ALPHABET); 												break;
		case VK_MODE_NUM: 		SetMode(KM_NUM); 												break;
		case VK_SHIFT:
			OnShift(); return;
		default:
			if(m_bShiftOn)
				m_inputValue = m_inputValue + strVal[1];
			else 
				m_inputValue = m_inputValue + strVal[0];
			break;
		}
		
		OnShiftOff();
		
		UpdateValue();
	}
	
	/// <summary>
	/// Shows the last m_maxShowLength characters, e.g. 15 characters with a limit of 11 show
	/// characters 4-14; password input shows stars with only the last character visible, so "abc"
	/// becomes "**c".
	/// </summary>
	void UpdateValue() {
		CheckValid();
		
		if(m_textField==null)
			return;

		int length = m_inputValue.Length;
		
		string showValue;
		
		if(length>m_maxShowLength)
		{
			showValue = m_inputValue.Substring(length-m_maxShowLength,m_maxShowLength);				
		} else {
			showValue = m_inputValue;
		}
		
		if(m_inputType==INPUT_TYPE_PWD) {
			if(showValue.Length>0) {
				string strStars = string.Empty;
				for(int i=0;i<showValue.Length-1;i++) {
					strStars += "*";
				}
				
				string strLastValue;
				strLastValue = showValue.Substring(showValue.Length-1,1);
				
				showValue = strStars + strLastValue;
			}
		}
		
		m_textField.Text = showValue;
	}	
	
	void OnShiftOff() {
		// State 1 of the toggle means shift is on.
		if(m_btnShiftToggle.StateNum==1) { //shift on
			m_btnShiftToggle.SetToggleState(0);
			m_bShiftOn = false;
		} 		
	}
	
	/// <summary>
	/// Copies the toggle's current state into m_bShiftOn.
	/// </summary>
	void OnShift() {		
		if(m_btnShiftToggle.StateNum==1)
			m_bShiftOn = true;
		else
			m_bShiftOn = false;
	}

	void OnBackSpace() {
		int length = m_inputValue.Length;	
		// Empty text is left as is.
		if(length<=0)
			return;
		
		m_inputValue = m_inputValue.Substring(0,length-1);	
	}

	/// <summary>
	/// Needs a bound field, since it resets the field's toggle state and then clears m_textField.
	/// </summary>
	public void OnReturn() {
		
		UpdateValue();
		
		Show(false);
		m_textField.SetToggleState(0);	
		m_textField = null;
		
		if(m_delReturn==null) {
			m_parent.position = new Vector3(0,0,-5);// 임시로
		} else {
			m_delReturn();			
		}
	}

	
	/// <summary>
	/// Hides by scaling to zero instead of deactivating, so the object stays active.
	/// </summary>
	public void Show(bool bShow) {
		if (bShow) {
			transform.localScale = new Vector3(1,1,1);
		} else {
			transform.localScale = new Vector3(0,0,0);			
		}
	}
}
