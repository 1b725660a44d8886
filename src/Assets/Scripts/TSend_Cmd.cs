/*
 * Sends commands to the game server and routes the replies. The static Send_Cmd creates one
 * persistent GameObject with this component on first use. Each command starts a coroutine that
 * posts the app id, Session_Id, the command as JSON and optional image bytes. The reply is
 * zlib-decompressed, parsed as TWWW_Data and passed by Cmd_Id to a handler registered through
 * Add_OnCmdEvent. The handler's TEventArgs goes onto TEventArgs.EventQueue, which Update here
 * drains each frame through TEventArgs.Update. A network error or a reply that yields no event
 * queues Ret_Disconnect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zlib;

public class TSend_Cmd : MonoBehaviour {
    private const bool FDebug_Server = false;
    private const string FApp747_Dns = "app-server.example";

    private static GameObject Send_Cmd_GameObject = null;
    private static TSend_Cmd Send_Cmd_Component = null;

    /// <summary>
    /// Empty means not logged in (see Is_Login); its value is sent with every command.
    /// </summary>
    public static string Session_Id = string.Empty;

    private static Dictionary<string, TOnCmdEvent_Func> FOnCmdEvent_Dict = new Dictionary<string, TOnCmdEvent_Func>();

    public static void Send_Cmd(TBase_Cmd _cmd, byte[] image_bytes = null) {
        if (Send_Cmd_GameObject == null) {
            Send_Cmd_GameObject = new GameObject();
            Send_Cmd_GameObject.name = "Send_Cmd";
            Send_Cmd_GameObject.AddComponent<TSend_Cmd>();
            Send_Cmd_Component = Send_Cmd_GameObject.GetComponent<TSend_Cmd>();
            // Kept across scene loads so that running coroutines and the per-frame
            // TEventArgs.Update survive.
            DontDestroyOnLoad(Send_Cmd_GameObject);
        }
        Send_Cmd_Component.Send_Cmd_Func(_cmd, image_bytes);
    }

    public static bool Is_Login() {
        return !string.IsNullOrEmpty(Session_Id);
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        TEventArgs.Update();
    }

    void FixedUpdate() {
    }

    void LateUpdate() {
    }

    public string JSON_Server_Url {
        get {
            // A Server_Url value stored in PlayerPrefs overrides the built-in default.
            return PlayerPrefs.GetString("Server_Url", "https://" + FApp747_Dns + ":15501/");
        }
    }

    public void Send_Cmd_Func(TBase_Cmd _cmd, byte[] image_bytes) {
        StartCoroutine(OnCoroutine_Send_Cmd(_cmd, image_bytes));
    }
    IEnumerator OnCoroutine_Send_Cmd(TBase_Cmd _req, byte[] image_bytes) {
        WWWForm postForm = new WWWForm();
        postForm.AddField("AppId", "TPlayWordsSudoku");
        postForm.AddField("Session_Id", Session_Id);
        postForm.AddField("Cmd", SimpleJson.SimpleJson.SerializeObject(_req));

        if (image_bytes != null) {
            postForm.AddBinaryData("ImageData", image_bytes, "ImageData", @"application/octet-stream");
        }

        WWW www = new WWW(JSON_Server_Url, postForm);
        // Waits for the request to finish before the reply is checked.
        yield return www;
        TEventArgs _evn = null;
        if ((www.error != null) || (!OnRcv_Cmd(www.bytes))) {
            //url無法連路.
            _evn = new TEventArgs(TEventArgs.IDs.Ret_Disconnect);
            TEventArgs.EventQueue.Enqueue(_evn);
        }
    }
    public static void Add_OnCmdEvent(string cmd_id, TOnCmdEvent_Func func) {
        // Dictionary.Add throws if the same Cmd_Id is registered twice.
        FOnCmdEvent_Dict.Add(cmd_id, func);
    }
    //======================================================================
    public delegate TEventArgs TOnCmdEvent_Func(string _job_id, string _str);


    public class TWWW_Data {
        public bool Error;
        public string Error_Message;
        public string Cmd_Id;
        public string Job_Id;
        public object Cmd;
    }
    public bool OnRcv_Cmd(byte[] bytes) {
        string _json_str = string.Empty;
        TWWW_Data _data = null;
        try {
            // Any failure while decompressing or parsing leaves _data null, which falls through to
            // the false return.
            _json_str = ZlibStream.UncompressString(bytes);
            _data = SimpleJson.SimpleJson.DeserializeObject<TWWW_Data>(_json_str);
        }
        catch {
        }
        if ((_data != null) && (_data.Cmd != null) && (_data.Cmd_Id != null)) {
            TOnCmdEvent_Func _func = null;
            if (FOnCmdEvent_Dict.TryGetValue(_data.Cmd_Id, out _func)) {
                TEventArgs _e = _func(_data.Job_Id, _data.Cmd.ToString());
                // A handler that returns null counts as failure, so the caller queues
                // Ret_Disconnect.
                if (_e != null) {
                    TEventArgs.EventQueue.Enqueue(_e);
                    return true;
                }
            }
            else {
                Debug.Log("Error:Func Error!!!");
            }
        }
        //url回傳錯誤訊息.
        Debug.Log("Error:" + _json_str);
        return false;
    }
}
