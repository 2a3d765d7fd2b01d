/*
 * Builds an authenticated request for either POST or GET, and proceeds only when the authorizer
 * reports authorization. It signs the url with the user id and OAuth token, then encrypts the user
 * id, the signed header and any payload JSON. For POST these become form data and headers; for GET
 * they become a query string.
 */
using UnityEngine;
using System;
using System.Collections;

public class WWWManager {
  /// <summary>
  /// Static, so one value is shared by every instance and sent as the session field of each POST
  /// form.
  /// </summary>
  public static string SESSION = "1234";
  private Jalsato.User localUser;
  private WWWForm form;
  private Hashtable header;
  private string param;

  /// <summary>
  /// form stays null unless a POST build passes all of its checks. Reading formData after a GET
  /// build or after a failed check therefore throws.
  /// </summary>
  public byte[] formData { get { return form.data; }}
  public Hashtable headers { get { return header; }}
  public string uriParam { get { return param; } }

  public WWWManager(string url, object formData, bool isPoat = true){
    if( Jalsato.Authorizer.IsAuthorized() ) {
      if(isPoat){
        init_post(url, formData);
      }
      else{
        init_get(url, formData);
      }
    } else {
    }
  }

  private void init_post(string url, object formData){
    Debug.Log("init post param");
    this.localUser = Jalsato.Platform.GetLocalUser();
    if( this.localUser == null ) { return; }
    if( Jalsato.Authorizer.GetOAuthAccessToken() == null ) { return; }
    if( Jalsato.Authorizer.GetOAuthAccessTokenSecret() == null ) { return; }
    
    CreateOAuth co = new CreateOAuth();
    Hashtable postData = new Hashtable();
    postData.Clear();
    // The signature covers the plain user id, while the form sends the id encrypted.
    postData.Add("uid", localUser.id);
    Uri uriDat = co.createUri(url, postData);
    string signatureDat = co.createOAuthSignature(uriDat , Jalsato.Authorizer.GetOAuthAccessToken(),Jalsato.Authorizer.GetOAuthAccessTokenSecret());
    
    string headerDat = co.createHeader(co.normalizedRequestParameters, signatureDat);
    
    form = new WWWForm();
    header = form.headers;
    
    string encoededId = Encrypt(this.localUser.id);
    form.AddField("uid", encoededId);
    form.AddField("ver", defineURL.GANG_VERSION);
    form.AddField("session", SESSION);
    
    var encoded = String.Empty;
    
    if(formData != null){
      var jsonData = MiniJSON.jsonEncode(formData);
      Debug.Log("formData : "+jsonData);
      encoded = Encrypt(jsonData);
      form.AddField("data", encoded );
    }
    
    
    Debug.Log("WWWManager : "+url);
    // header is the table taken from form.headers above, and the headers property returns this
    // same field, so callers see the Authorization entry.
    header["Authorization"] = Encrypt(headerDat);
    Debug.Log("uid : "+encoededId);
    Debug.Log("data : "+encoded);
  }
  
  private void init_get(string url, object formData){
    this.localUser = Jalsato.Platform.GetLocalUser();
    if( this.localUser == null ) { return; }
    if( Jalsato.Authorizer.GetOAuthAccessToken() == null ) { return; }
    if( Jalsato.Authorizer.GetOAuthAccessTokenSecret() == null ) { return; }
    
    CreateOAuth co = new CreateOAuth();
    Hashtable postData = new Hashtable();
    postData.Clear();
    postData.Add("uid", localUser.id);
    Uri uriDat = co.createUri(url, postData);
    string signatureDat = co.createOAuthSignature(uriDat , Jalsato.Authorizer.GetOAuthAccessToken(),Jalsato.Authorizer.GetOAuthAccessTokenSecret());
    
    string headerDat = co.createHeader(co.normalizedRequestParameters, signatureDat);
    
    Hashtable getData = new Hashtable();
    getData.Clear();
    // Each value is encrypted and then URL-escaped, so characters in the cipher text cannot break
    // the query string.
    getData.Add("uid", WWW.EscapeURL(Encrypt(localUser.id)));
    getData.Add("Authorization", WWW.EscapeURL(Encrypt(headerDat)));
    
    if(formData == null){
    }
    else{
      getData.Add("data", WWW.EscapeURL(Encrypt(MiniJSON.jsonEncode(formData))));
    }
    this.param = createParam(getData);
  }
  
  private string createParam(Hashtable data) {
    // An empty table returns null rather than "?". Here getData always holds uid and
    // Authorization, so the result starts with "?" and has at least two pairs.
    if(data.Count == 0 || data == null ){
      return null;
    }
    IDictionaryEnumerator map = data.GetEnumerator();
    string mes = "?";
    bool firstParam = true;
    // Pairs come out in Hashtable enumeration order, which is unspecified. For example, uid and
    // Authorization may give ?uid=a&Authorization=b or the reverse.
    while ( map.MoveNext() ) {
      string key = map.Key.ToString();
      object value = map.Value;
      if (firstParam) {
	mes = "?";
	firstParam = false;
      } else {
	mes += "&";
      }
      mes += key.ToString()+"="+value.ToString();
    }
    return mes;
  }
	
  public string Encrypt(string text) {
    var key = "AES_KEY_16_CHARS";
    return AESCrypt.EncryptString(text, key);
  }
	
  public string Decrypt(string text) {
    var key = "AES_KEY_16_CHARS";
    return AESCrypt.DecryptString(text, key);
  }
}
