/*
 * Pushes gravity into the physics world at the end of every frame: accelerometer tilt while the
 * shared needGravity flag is set, a fixed downward pull otherwise. The share and save buttons run
 * one capture coroutine, which hides the listed objects, copies the screen into savedtexture,
 * restores them, then shares or saves it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Advertisements;
using System;

public class GameController : MonoBehaviour {
    public static GameController Instance;

    [Header("gravity")]
    public Vector3 gravityIn;
    public Vector2 gravitySetUp;
    public int sortingNumeric;
    public LPManager lpM;
    public Button shareButton;
    public Button saveButton;
    public List<GameObject> hidenObject;
    public Image bgImg;
    public Texture2D savedtexture;
    /// <summary>
    /// Stored in GlobalStats rather than a field, so every reader and writer sees the one flag.
    /// </summary>
    public bool needGravity {
        get {
            return GlobalStats.GlobalObserver.needGravity;
        }
        set {
           GlobalStats.GlobalObserver.needGravity = value; 
        }
    }

    private void Awake() {
        Instance = this;
    }
    void Start () {
        // This seed stays in use until a tilt with both axes nonzero replaces it.
        gravitySetUp = lpM.Gravity;
        StartCoroutine(coroGraviti());

        // Reads the persistent controller's background list, which must already exist and hold an
        // entry at numeric_value.
        bgImg.sprite = GlobalStats.GlobalObserver.observ.spBackfrounds[GlobalStats.GlobalObserver.numeric_value];
        shareButton.onClick.AddListener(() => {
            SoundController.Instance.Play("click");
			StartCoroutine(coroCreatetexture());

        });
        saveButton.onClick.AddListener(() => {
            SoundController.Instance.Play("click");
			StartCoroutine(coroCreatetexture(true));
        });
    }

    IEnumerator coroCreatetexture(bool isSave = false)
    {
        foreach(GameObject go in hidenObject.Where(go => go != null))
            go.SetActive(false);

        // Two frame waits let a frame render without the hidden objects before pixels are read.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        Destroy(savedtexture);
        savedtexture = new Texture2D(Screen.width, Screen.height);
        yield return new WaitForEndOfFrame();

        // ReadPixels copies the current render target, so it runs after the end-of-frame wait;
        // Apply uploads the copied pixels.
        savedtexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        savedtexture.Apply();
        yield return new WaitForEndOfFrame();
        foreach(GameObject go in hidenObject.Where(go => go != null))
            go.SetActive(true);

        if (isSave)
            startSave();
        else
            startShare();
    }
    void startShare()
    {
        string url = "#belrodor URL";
        // Milliseconds since start with any decimal point removed; at 3.5 s this gives img_3500.
        string filename = "img_" + (Time.time * 1000f).ToString().Replace(".", string.Empty);
        string text = Localization.inst.GetString("share") + Localization.inst.GetString("appName") + url;
        
        Share.Instance.OnShareTextWithImage(text, savedtexture, filename);
    }
    void startSave()
    {
        if(!PermisionRequestSaveGaslery(true)) return;

       string needPath = SaveFromGaleryScreen.SaveImageToGallery(savedtexture, "draw " + System.DateTime.Now.ToString(), Application.productName);

        Debug.LogError(needPath);
    }

    /// <summary>
    /// Asks for storage write access when missing, then reports whether it is granted now; isSave
    /// is not read.
    /// </summary>
    bool PermisionRequestSaveGaslery(bool isSave) {
        if (!UnityEngine.Android.Permission.HasUserAuthorizedPermission(UnityEngine.Android.Permission.ExternalStorageWrite))
            UnityEngine.Android.Permission.RequestUserPermission(UnityEngine.Android.Permission.ExternalStorageWrite);
        return UnityEngine.Android.Permission.HasUserAuthorizedPermission(UnityEngine.Android.Permission.ExternalStorageWrite);
    }

    IEnumerator coroGraviti()
    {
        while (true)
        {
            bool needSet = false;
            if(needGravity){
                gravityIn = Input.acceleration;
                needSet = true;
                
            }else {
                // Without tilt control the world gets a fixed pull of 9 downward, re-set every
                // frame.
                LPAPIWorld.SetWorldGravity(lpM.GetPtr(), 0, -9);
            }
            if (needSet)
            {    
                // A reading with x or y exactly zero keeps the previous gravity; otherwise it is
                // scaled by 10, so a tilt of (0.2, -0.9) gives (2, -9).
                if (gravityIn.x != 0 && gravityIn.y != 0)
                    gravitySetUp = new Vector2(gravityIn.x, gravityIn.y) * 10;
                
                LPAPIWorld.SetWorldGravity(lpM.GetPtr(), gravitySetUp.x, gravitySetUp.y);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    void Update () {
    }
}
