/*
 * Keeps a list of known users and fills them from server user data. Add and Decode_Data reuse the
 * entry for an Id or append a new one, so each Id appears once and references handed out stay
 * current. Get_From_WWW also appends a placeholder, but the first time it sees an Id it returns
 * null and requests that user's data.
 */
using UnityEngine;
using System.Collections.Generic;

public class TUser {
    public int Id;
    public string Image_Url = string.Empty;

    public bool Error;

    public string NickName;
    public string OS;
    public string Country;
    public string Login_DateTime;

    public int Flag;
}
public class TUsers {
    private static TUsers FInstance;

    private readonly List<TUser> FItems;

    public int Hints;
    public bool Admin_Flag;
    public TUser Owner;

    public TUsers() {
        FItems = new List<TUser>();
        Owner = new TUser();
        // The local player starts with Id 1000 and is not stored in FItems.
        Owner.Id = 1000;
    }
    public static TUsers Instance {
        get {
            if (FInstance == null) {
                FInstance = new TUsers();
            }
            return FInstance;
        }
    }
    public void Clear() {
        FItems.Clear();
    }
    public TUser Get(int _id) {
        TUser _item = null;
        // Linear search; returns null when no entry has the Id.
        for (int n = 0; n < FItems.Count; n++) {
            _item = FItems[n];
            if (_item.Id == _id) {
                break;
            }
            _item = null;
        }
        return _item;
    }
    public TUser Get_From_WWW(int _id) {
        // Id 0 returns null and requests nothing.
        if (_id == 0) {
            return null;
        }
        TUser _user = Get(_id);
        if (_user == null) {
            _user = new TUser();
            _user.Id = _id;
            FItems.Add(_user);
            TClient.Instance.Req_User_Data(_id);
            // Later calls find this placeholder and return it even before the reply arrives, so
            // the request is sent once per Id.
            return null;
        }
        return _user;
    }
    public TUser Add(int _id) {
        TUser _user = Get(_id);
        if (_user != null) {
            return _user;
        }

        _user = new TUser();
        _user.Id = _id;
        FItems.Add(_user);
        return _user;
    }
    public TUser Decode_Data(TClient.TCmd_User_Data _data) {
        if (_data == null) {
            return null;
        }
        TUser _user = Add(_data.Id);

        _user.NickName = _data.NickName;

        _user.Image_Url = _data.Image_Url;

        _user.OS = _data.OS;
        _user.Country = _data.Country;
        _user.Login_DateTime = _data.Login_DateTime;

        return _user;
    }
}
