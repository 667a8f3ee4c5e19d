/*
 * Keeps one persistent instance holding the popup prefabs, category entries and background
 * sprites, and wires menu buttons to game state. The main panel binds each category to its
 * on-screen informator and switches game mode on tap; the wall and colour panels instantiate one
 * button per entry and forward picks to liquidHandler. Selection is shown by toggling
 * setSelectedImage, and each panel starts with its first entry selected, so the lists must not be
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GlobalObservController : MonoBehaviour {
    [Header("Префабы")]
    public GameObject callMainPrefab;
    [Header("Префабы")]
    public GameObject callWallPrefab;
    [Header("Префабы")]
    public GameObject callColorPrefab;

    [Header("Cписок всех ячеек в инввентаре")]
    public List<GlobalStats.ClassDePopUpInitializer> ClassCallsList;

    public List<Sprite> spBackfrounds;

    void Awake () {

        // The first copy registers in the shared observer and survives scene loads; any later copy
        // destroys itself, so observ keeps pointing at the first.
        if (GlobalStats.GlobalObserver.observ == null) {
            DontDestroyOnLoad (gameObject);
            GlobalStats.GlobalObserver.observ = this;
        } else {
            Destroy (gameObject);
        }
    }
    /// <summary>
    /// Deselects every informator of another type and selects the one matching thisTypeIn, which
    /// must exist or the lookup fails on null.
    /// </summary>
    public void SetSelecStatus(GlobalStats.classificationEventsPopUp thisTypeIn){
        foreach(callInformator ci in settingsHandler.Instance.callInfoList.Where(t=>t.thisInformationType!=thisTypeIn)){
            ci.GetComponent<setSelectedImage>().SetSP(false);
        }
        settingsHandler.Instance.callInfoList.FirstOrDefault(t=>t.thisInformationType==thisTypeIn).GetComponent<setSelectedImage>().SetSP(true);
    }
    //---------------------------------------MAIN PANEL-----------------------------------
    public void InitializeMain(RectTransform mainTransform){
        List<callInformator> cinf = settingsHandler.Instance.callInfoList;
        foreach(GlobalStats.ClassDePopUpInitializer deClass in ClassCallsList){
            // Each category needs a matching informator in settingsHandler; its GameObject is
            // handed to the entry to set up.
            GameObject go = cinf.FirstOrDefault(t=>t.thisInformationType == deClass.thisType).gameObject;
            deClass.Initialize(go);

            // foreach gives each iteration its own deClass, so every listener acts on its own
            // category.
            deClass.GetButton.onClick.AddListener(()=>{
                SoundController.Instance.Play("click");
                foreach(GlobalStats.ClassDePopUpInitializer cSelected in  ClassCallsList) {
                    cSelected.SetSelectedImage(false);
                }
                deClass.SetSelectedImage(true);
                GlobalStats.GlobalObserver.OnSetGameMode(deClass.thisType);
            });
            deClass.SetSelectedImage(false);
        }

        ClassCallsList[0].SetSelectedImage(true);
    }
    public void reselected(){
        
            List<GlobalStats.callToPopUp> cwall = ClassCallsList.FirstOrDefault(t=>t.thisType == GlobalStats.classificationEventsPopUp.SelectWallPP).callsList;
            // The current wall is the entry whose image shows its selected sprite; with none so
            // marked, nothing is reapplied.
            GlobalStats.callToPopUp curswall = cwall.FirstOrDefault(t=>t.ssI.img.sprite == t.ssI.selected);
            if(curswall==null){
                Debug.LogError("invcalide type this need reselct");
                return;
            }
            // Reapplies that wall to the game and marks the wall category as selected.
            liquidHandler.Instance.SetTypeInGame(typeGame.wall, curswall.keyNumeric);
            SetSelecStatus(GlobalStats.classificationEventsPopUp.SelectWallPP);
        
    }

    public void InitializeCallWall(RectTransform mainTransform){
        List<GlobalStats.callToPopUp> cwall = ClassCallsList.FirstOrDefault(t=>t.thisType == GlobalStats.classificationEventsPopUp.SelectWallPP).callsList;
        foreach(GlobalStats.callToPopUp dCall in cwall){
            // Each wall entry gets its own prefab instance under mainTransform, created anew on
            // every call.
            dCall.Initialize(GameObject.Instantiate(callWallPrefab, mainTransform), GlobalStats.classificationEventsPopUp.SelectWallPP);
            dCall.ActualBtn.onClick.AddListener(()=>{
                SoundController.Instance.Play("click");
                // A locked wall opens the in-game popup for that entry and leaves the current
                // selection unchanged.
                if(dCall.isLock){
					popupInGame.inst.Init(dCall);
                    return;
                }
                liquidHandler.Instance.SetTypeInGame(typeGame.wall, dCall.keyNumeric);
                // Clearing all before marking the tapped one keeps exactly one wall marked, which
                // reselected relies on.
                foreach(GlobalStats.callToPopUp tCall in  cwall) {
                    tCall.ssI.SetSP(false);
                }
                dCall.ssI.SetSP(true);
                SetSelecStatus(GlobalStats.classificationEventsPopUp.SelectWallPP);
            });
        }

        // Before any tap, the first wall is shown as selected, though liquidHandler is not told
        // here.
        foreach(GlobalStats.callToPopUp tCall in  cwall) {
            tCall.ssI.SetSP(false);
        }
        cwall[0].ssI.SetSP(true);
    }

    public void InitializeCallColor(RectTransform mainTransform){
        List<GlobalStats.callToPopUp> ccolor = ClassCallsList.FirstOrDefault(t=>t.thisType == GlobalStats.classificationEventsPopUp.selectColorPP).callsList;
        foreach(GlobalStats.callToPopUp dCall in ccolor){
            // One prefab instance per colour entry; a tap marks it alone and colours what is drawn next.
            dCall.Initialize(GameObject.Instantiate(callColorPrefab, mainTransform), GlobalStats.classificationEventsPopUp.selectColorPP);
            dCall.ActualBtn.onClick.AddListener(()=>{
                SoundController.Instance.Play("click");
                foreach(GlobalStats.callToPopUp tCall in  ccolor) {
                    tCall.ssI.SetSP(false);
                }
                dCall.ssI.SetSP(true);
                liquidHandler.Instance.SetColorSpawner(dCall.color);
            });
            dCall.ssI.SetSP(false);
        }
        ccolor[0].ssI.SetSP(true);
    }

    void Update () {
    }
}
