/*
 * Passes purchase and item calls to an Android Java object and reports their outcome through four
 * delegates. initialize must run first, because every call passes _appID, _BPIP and _BPPort to the
 * Java constructor. Each call method creates a new bridge only when none is open, calls its
 * Initialize and one named method, and returns true only if both returned true. Update then reads
 * flagProcess from the bridge every frame, passes the error pair and value to the matching
 * receiver, and releases the bridge once a final state arrives.
 */
using UnityEngine;

public class VELLAVANModule : MonoBehaviour
{
    public VELLAVANModule()
    {
    }

    void Update()
    {       
        // Polling runs only while a request is open; objBridge is null before the first call and
        // after release.
        if (objBridge != null)
        {
            int recvMethodErrH = objBridge.Get<int>("recvMethodErrH");
            int recvMethodErrL = objBridge.Get<int>("recvMethodErrL");
            string recvMethodValue = objBridge.Get<string>("recvMethodValue");

            switch (objBridge.Get<int>("flagProcess"))
            {
                case 0: //wait
                    // While flagProcess stays 0 nothing is released, so the wait receiver can fire
                    // on every frame.
                    if (pReceiver_wait != null)
                        pReceiver_wait(recvMethodErrH, recvMethodErrL, recvMethodValue);
                    break;
                case 1: //ok
                    if (pReceiver_success != null)
                        pReceiver_success(recvMethodErrH, recvMethodErrL, recvMethodValue);
                    // Success, cancel and error are final: the bridge is released, so polling
                    // stops on the next frame and a new call can start.
                    this.release();
                    break;
                case -1: //cancel
                    if (pReceiver_cancel != null)
                        pReceiver_cancel(recvMethodErrH, recvMethodErrL, recvMethodValue);
                    this.release();
                    break;
                case -2: //error
                    if (pReceiver_error != null)
                        pReceiver_error(recvMethodErrH, recvMethodErrL, recvMethodValue);
                    this.release();
                    break;
                // Any other flag value is ignored, and polling continues.
                default:
                    break;
            }
        }
    }

    public void initialize(string appID, string BPIP, int BPPort)
    {
        this._appID = appID;
        this._BPIP = BPIP;
        this._BPPort = BPPort;
    }


    private void release()
    {
        // The Java Release runs first; then the reference that Update and _chkBridge test is
        // cleared.
        objBridge.Call<bool>("Release");
        objBridge = null;
    }

    public void setReceiver_success(P_Reciver p)
    {
        pReceiver_success = p;
    }

    public void setReceiver_cancel(P_Reciver p)
    {
        pReceiver_cancel = p;
    }

    public void setReceiver_error(P_Reciver p)
    {
        pReceiver_error = p;
    }

    public void setReceiver_wait(P_Reciver p)
    {
        pReceiver_wait = p;
    }

    public bool callPopPurchaseDlg(string pID)
    {
        if (this._chkBridge() == false)
        {
            return false;
        }

        bool bret = true;

        // objBridge stays assigned even when a call reports false, so Update keeps polling it and
        // further calls are refused until a final flag arrives.
        objBridge = new AndroidJavaObject("com.daltaria.activity.TBridge", new object[]{_appID, _BPIP, _BPPort});
        // &= evaluates both calls even if Initialize returned false; the result is true only when
        // both are true.
        bret &= objBridge.Call<bool>("Initialize");
        Debug.Log("jcall1");
        bret &= objBridge.Call<bool>("jcallPopPurchaseDlg1", new object[]{pID});

        return bret;
    }

    /// <summary>
    /// The overloads differ only in the Java method name and the arguments passed to it.
    /// </summary>
    public bool callPopPurchaseDlg(string pID, string pName)
    {
        if (this._chkBridge() == false)
        {
            return false;
        }

        bool bret = true;

        objBridge = new AndroidJavaObject("com.daltaria.activity.TBridge", new object[]{_appID, _BPIP, _BPPort});
        bret &= objBridge.Call<bool>("Initialize");
        Debug.Log("jcall2");
        bret &= objBridge.Call<bool>("jcallPopPurchaseDlg2", new object[]{pID, pName});

        return bret;
    }

    public bool callPopPurchaseDlg(string pID, string pName, string tID)
    {
        if (this._chkBridge() == false)
        {
            return false;
        }

        bool bret = true;

        objBridge = new AndroidJavaObject("com.daltaria.activity.TBridge", new object[]{_appID, _BPIP, _BPPort});
        bret &= objBridge.Call<bool>("Initialize");
        Debug.Log("jcall3");
        bret &= objBridge.Call<bool>("jcallPopPurchaseDlg3", new object[]{pID, pName, tID});
 
        return bret;
    }
    
    public bool callPopPurchaseDlg(string pID, string pName, string tID, string info)
    {
        if (this._chkBridge() == false)
        {
            return false;
        }

        bool bret = true;

        objBridge = new AndroidJavaObject("com.daltaria.activity.TBridge", new object[]{_appID, _BPIP, _BPPort});
        bret &= objBridge.Call<bool>("Initialize");
        Debug.Log("jcall4");
        bret &= objBridge.Call<bool>("jcallPopPurchaseDlg4", new object[]{pID, pName, tID, info});

        return bret;
    }
    
    public bool callSendItemAuth(string pID)
    {
        if (this._chkBridge() == false)
        {
            return false;
        }

        bool bret = true;

        objBridge = new AndroidJavaObject("com.daltaria.activity.TBridge", new object[]{_appID, _BPIP, _BPPort});
        bret &= objBridge.Call<bool>("Initialize");
        bret &= objBridge.Call<bool>("jcallSendItemAuth", new object[]{pID});

        return bret;
    }
    
    public bool callSendItemWhileAuth()
    {
        if (this._chkBridge() == false)
        {
            return false;
        }

        bool bret = true;

        objBridge = new AndroidJavaObject("com.daltaria.activity.TBridge", new object[]{_appID, _BPIP, _BPPort});
        bret &= objBridge.Call<bool>("Initialize");
        bret &= objBridge.Call<bool>("jcallSendItemWhileAuth");

        return bret;
    }

    public bool callSendItemUse(string pID)
    {
        if (this._chkBridge() == false)
        {
            return false;
        }

        bool bret = true;

        objBridge = new AndroidJavaObject("com.daltaria.activity.TBridge", new object[]{_appID, _BPIP, _BPPort});
        bret &= objBridge.Call<bool>("Initialize");
        bret &= objBridge.Call<bool>("jcallSendItemUse", new object[]{pID});

        return bret;
    }

    /// <summary>
    /// Returns true only when no bridge is open, so one request runs at a time; a second call while
    /// one is pending returns false without touching the bridge.
    /// </summary>
    private bool _chkBridge()
    {
        if (objBridge != null)
        {
            return false;
        }
        
        return true;
    }


    /// <summary>
    /// Receivers get the two error parts and the value read from recvMethodErrH, recvMethodErrL and
    /// recvMethodValue.
    /// </summary>
    public delegate void P_Reciver(int iResultCodeH, int iResultCodeL, string value);
    /// <summary>
    /// Each receiver is optional; Update skips any that is null.
    /// </summary>
    public P_Reciver pReceiver_success;
    public P_Reciver pReceiver_wait;
    public P_Reciver pReceiver_cancel;
    public P_Reciver pReceiver_error;
                    
    private AndroidJavaObject objBridge;

    public string _appID;
    private string _BPIP;
    private int    _BPPort;
}
