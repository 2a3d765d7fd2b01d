/*
 * Builds a character avatar at runtime from asset-bundle prefabs and recolors it from the saved
 * ids. OnSelectionChange is the entry point. It picks the per-gender resource table, then runs one
 * coroutine after another to load the body, the face and hair under the body's face bone, and the
 * weapon motion. Last it tints skin, hair and eyes. Body, face, hair and weapon prefabs are each
 * made ready by LoadAvaterPart, then fetched from AssetBundleManager by url and version and
 * instantiated. The order matters: face and hair need boneFace from SetBody, and the color setters
 * use renderers and materials cached while loading.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AvaterModel : MonoBehaviour
{
    //--------------------------------------------------------------------
    // Constant
    //--------------------------------------------------------------------
    public const int HAIR_COLOR_MAX = 5;
    public const int CLOTH_ID_MAX = 4;

	//--------------------------------------------------------------------
	// Reference
	//--------------------------------------------------------------------
	public AvaterModelRes[] U_Avaters;       // 性別ごとのデータ
	/// <summary>
	/// Set only by SetGender; every loader and color setter reads its tables, so SetGender has to
	/// run before any of them.
	/// </summary>
	private AvaterModelRes res;              // デフォルトの性別データ

	public enum eGender { 
		Male,
		Female 
	};

	//--------------------------------------------------------------------
	// Save Data
	//--------------------------------------------------------------------
	public eGender	genderId;	// 現在の性別
	public int		skinId;		// 肌の色
	public int		eyeId;		// 瞳の色
	public int		hairModel;	// 髪形
	public int 		hairColor;  // 髪の色
	public int		faceId;     // 顔形
    public int      clothId;    // 衣装 
    public int      weaponId;   // 武器  
    public int      bouguId;    // 防具
	
    // キャッシュ
	private Renderer	faceSkinRenderer = null;
	private Renderer	hairRenderer     = null;
    private Renderer	eyeRenderer      = null;
	
	//--------------------------------------------------------------------
	// Avater Info
	//--------------------------------------------------------------------
	private GameObject goBody;  // 体のゲームオブジェクト
	private GameObject goFace;  // 顔のゲームオブジェクト
	private GameObject goHair;  // 髪形のゲームオブジェクト
    private GameObject goBukiR; // 武器のゲームオブジェクト
    private GameObject goBukiL; // 武器のゲームオブジェクト
    /// <summary>
    /// Found in SetBody by a fixed bone path under the body prefab; face, hair and hair-motion
    /// objects are all parented to it.
    /// </summary>
    private Transform  boneFace;// 顔のボーン
    private Transform  boneRoot; // Rootボーン
    public bool        isCreateOnAwake;

    // 完了通知用
    public GameObject eventReciever;
    public string onStartBuild;
    public string onFinishBuild;

    // フィーチャーリング武器モーション変更用
    [System.NonSerialized]
    public Animation animationRoot;

    /// <summary>
    /// Lets only one rebuild run at a time: a second OnSelectionChange waits here frame by frame
    /// until the first clears the flag.
    /// </summary>
    private bool isLoading = false;
    /// <summary>
    /// While true, the setters only record their ids and skip loading and recoloring;
    /// OnSelectionChange clears it so that a full rebuild really loads.
    /// </summary>
    public bool isReserveMode;

	//--------------------------------------------------------------------
	// Resource Info
	//--------------------------------------------------------------------
    private System.Collections.Generic.List<Material> bodySkinMaterials = new System.Collections.Generic.List<Material>();
	
	//--------------------------------------------------------------------
    // Function
	//--------------------------------------------------------------------
    /// <summary>
    /// 起動タイミングで表示する場合
    /// </summary>
    void Awake()
    {
        // Builds from the serialized ids without a callback.
        if (isCreateOnAwake)
        {
            StartCoroutine(OnSelectionChange());
        }
    }

    // 属性の変更(復帰)
    public	IEnumerator	OnSelectionChange(Action onLoadSuccess = null)
	{
        Debug.Log("@@@@ AvaterModel.OnSelectionChange @@@@");

        if (eventReciever != null && !string.IsNullOrEmpty(onStartBuild))
        {
            eventReciever.SendMessage(onStartBuild, SendMessageOptions.RequireReceiver);
        }

        // The start message is sent before waiting, so a queued rebuild announces itself while the
        // earlier one still runs.
        while (isLoading)
        {
            yield return null;
        }
        isLoading = true;

        // The avatar sits 10000 units below its place while parts load, and the saved y is put
        // back only after every part and color is set.
        float tmpY = transform.localPosition.y;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 10000, transform.localPosition.z);

        isReserveMode = false;
		// Gender first, then the body (which finds boneFace), then face and hair under that bone,
		// then the weapon on the body, and the colors last because they need the cached renderers.
		SetGender  ( genderId );                        // 基本素材のセット
        yield return StartCoroutine(SetBody(clothId, bouguId));      // 胴体のセット
        yield return StartCoroutine(SetFace(faceId));         // 顔のセット
		yield return StartCoroutine(SetHair(hairModel));        // 髪型のセット
        yield return StartCoroutine(SetWeapon(weaponId));
		SetSkinColor(skinId);                           // 肌の色
		SetHairColor(hairColor);                        // 髪の色
		SetEyeColor (eyeId);                            // 目の色

        isLoading = false;

        transform.localPosition = new Vector3(transform.localPosition.x, tmpY, transform.localPosition.z);

        // The callback runs before the finish message is sent.
        if (onLoadSuccess != null)
        {
            onLoadSuccess();
        }

        if (eventReciever != null && !string.IsNullOrEmpty(onFinishBuild))
        {
            eventReciever.SendMessage(onFinishBuild, SendMessageOptions.RequireReceiver);
        }
	}
	
	// 性別をセットする
    public void SetGender(eGender gender) 
	{
        genderId = gender;
		// With Male the index is 0 and with Female it is 1, so U_Avaters needs at least two
		// entries.
		res = U_Avaters[(int)gender];
	}
    public IEnumerator SetBody(int clothId, int bouguId)
    {
        this.clothId = clothId;
        this.bouguId = bouguId;
        // The ids are stored before this check, so reserve mode still records the choice.
        if (isReserveMode) { yield break; }

        if (goBody)
            Destroy(goBody);

        // A non-negative bouguId wins. With bouguId 2 the name is res.bougu[2] and clothId is
        // ignored; with bouguId -1 it is res.prefabBody[clothId].
        Debug.Log("bouguId =" + bouguId + ", clothId =" + clothId);
		// 体のゲームオブジェクトをセット
		string prefabBodyName = (bouguId >= 0) ? res.bougu[bouguId] : res.prefabBody[clothId];

        // LoadAvaterPart only makes sure the bundle is cached, downloading it if needed; the
        // bundle is then looked up again with the same url and version to reach its main asset.
        yield return StartCoroutine(LoadAvaterPart(prefabBodyName));
        AssetBundle ab = AssetBundleManager.getAssetBundle(AssetBundleDownload.getUrl(prefabBodyName),
                                                           AssetBundleDownload.getVer(prefabBodyName));
        GameObject prefabBody = ab.mainAsset as GameObject;
        if (prefabBody == null)
        {
            Debug.LogError("Not found ->" + prefabBodyName);
        }
        // Instantiates the prefab as a child of this object.
        goBody = NGUITools.AddChild(gameObject, prefabBody);
		
		// SetFace and SetHair parent to this bone, so the path has to exist in every body prefab.
		boneFace = goBody.transform.Find("BoneRoot/Body_Ctrl/Bust_Ctrl/Bust/Neck/Face");
        // The collision helper keeps its prefab local position but has its rotation and scale
        // reset, and it takes the body's layer.
        GameObject prefabHitBody = Resources.Load("Prefabs/HitBody", typeof(GameObject)) as GameObject;
        GameObject goHitBody = Instantiate(prefabHitBody) as GameObject;
        if (goHitBody != null && goBody != null)
        {
            goHitBody.name = "HitBody";
            Transform t = goHitBody.transform;
            Vector3 tmp = t.localPosition;
            t.parent = goBody.transform;
            t.localPosition = tmp;            
            t.localRotation = Quaternion.identity;
            t.localScale    = Vector3.one;
            goHitBody.layer = goBody.layer;
        }

        // Attached the same way as HitBody.
        GameObject prefabHitGround = Resources.Load("Prefabs/HitGround", typeof(GameObject)) as GameObject;
        GameObject goHitGround = Instantiate(prefabHitGround) as GameObject;
        if (goHitGround != null && goBody != null)
        {
            goHitGround.name = "HitGround";
            var t = goHitGround.transform;
            var tmp = t.localPosition;
            t.parent = goBody.transform;
            t.localPosition = tmp;            
            t.parent = goBody.transform;
            t.localRotation = Quaternion.identity;
            t.localScale    = Vector3.one;
            goHitGround.layer = goBody.layer;
        }

        // Only renderers under Mesh_Group are scanned. Reading r.materials gives each renderer its
        // own material instances, so later tinting affects only this avatar.
        var meshGroup = goBody.transform.Find("Mesh_Group");
        Renderer[] renders = meshGroup.GetComponentsInChildren<Renderer>();
        bodySkinMaterials.Clear();
        foreach (Renderer r in renders) {
            foreach (Material m in r.materials) {
                Debug.Log("material =" + m.name);
                if (m.name.Contains("color")) {
                    if (!bodySkinMaterials.Contains(m)) {
                        bodySkinMaterials.Add(m);
                    }
                    // Stopping at the first match means each renderer adds at most one material;
                    // the Contains check skips duplicates.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 髪型の構築
    /// </summary>
    public  IEnumerator	SetHair(int hairModel)
	{
		// Stored before the reserve check, like the other setters.
		this.hairModel = hairModel;

        if (isReserveMode) { yield break; }

		// 髪型のゲームオブジェクトをセット
        if (goHair)
            Destroy(goHair);
		// hairModel indexes res.prefabHair directly.
		string prefabHairName = res.prefabHair[hairModel];

        yield return StartCoroutine(LoadAvaterPart(prefabHairName));
        AssetBundle ab = AssetBundleManager.getAssetBundle(AssetBundleDownload.getUrl(prefabHairName),
                                                           AssetBundleDownload.getVer(prefabHairName));
        GameObject prefabHair = ab.mainAsset as GameObject;
        if (prefabHair == null)
        {
            Debug.LogError("Not found ->" + prefabHairName);
        }
        // The hair hangs from the face bone found in SetBody, so SetBody must have run first.
        goHair = NGUITools.AddChild(boneFace.gameObject, prefabHair);
		
		// レンダラーを持つオブジェクトを取得
        hairRenderer = goHair.GetComponentInChildren(typeof(Renderer)) as Renderer;
	}
	
	/// <summary>
	/// 顔構築
	/// </summary>
    public  IEnumerator	SetFace(int faceId)
	{
		this.faceId = faceId;

        if (isReserveMode) { yield break; }

        // ２回目以降もSingletonモデルを使用すると破棄ミスが発生している可能性があれ->毎回Destroyすると動作する
        if (goFace)
        {
            Destroy(goFace);
        }
		
		// 顔のゲームオブジェクトをセット
        string prefabFaceName = res.prefabFace[faceId];
        yield return StartCoroutine(LoadAvaterPart(prefabFaceName));
        AssetBundle ab = AssetBundleManager.getAssetBundle(AssetBundleDownload.getUrl(prefabFaceName),
                                                           AssetBundleDownload.getVer(prefabFaceName));
        GameObject prefabFace = ab.mainAsset as GameObject;
        if (prefabFace == null)
        {
            Debug.LogError("Not found ->" + prefabFaceName);
        }

        // The face sits under the same bone as the hair.
        goFace = NGUITools.AddChild(boneFace.gameObject, prefabFace);
			
		// レンダラーを持つオブジェクトを取得
        eyeRenderer = GetComponentInTee<Renderer>(boneFace, "Eyes_color_Mesh");
        faceSkinRenderer = GetComponentInTee<Renderer>(boneFace, "Face_Mesh");

        Debug.Log("eyeRenderer : " + eyeRenderer.name);
        Debug.Log("faceSkinRenderer : " + faceSkinRenderer.name);
    }

    /// <summary>
    /// Loads the weapon motion prefab and moves its Weapon_Group and camera rig onto the body. It
    /// swaps in the hand models, the weapon clips and the optional hair clips, wires up effects,
    /// then destroys the loaded instance.
    /// </summary>
    public IEnumerator SetWeapon(AvaterWeapon weapon)
    {
        if (isReserveMode) { yield break; }

        // Weapon and camera objects go straight under the body root, and the body's Animation
        // becomes the clip target.
        boneRoot = this.goBody.transform;
        animationRoot = goBody.GetComponent<Animation>();

        // The motion prefab name comes from the weaponId field; SetWeapon(int) stores that id
        // before calling here.
        string prefabWeaponName = res.weapon[weaponId].prefabMotion;
        yield return StartCoroutine(LoadAvaterPart(prefabWeaponName));
        AssetBundle ab = AssetBundleManager.getAssetBundle(AssetBundleDownload.getUrl(prefabWeaponName),
                                                           AssetBundleDownload.getVer(prefabWeaponName));
        GameObject prefabWeapon = ab.mainAsset as GameObject;
        if (prefabWeapon == null)
        {
            Debug.LogError("Not found ->" + prefabWeaponName);
        }
        var go = NGUITools.AddChild(boneRoot.gameObject, prefabWeapon);

        // 武器配置場所であるWeapon_Groupを取得する
        Transform weaponRoot = go.transform.Find("Weapon_Group");
        // Moving Weapon_Group onto the body keeps it alive when the loaded instance is destroyed
        // at the end.
        weaponRoot.parent = boneRoot;

        // カメラ設定も武器側のものを利用する
        CameraAnimation animCamera = go.GetComponentInChildren<CameraAnimation>();
        if (animCamera != null) {
            // The camera rig drives its view from the body's Animation instead of the prefab's
            // own.
            animCamera.transform.parent = boneRoot;
            animCamera.motionAnim = animationRoot;
        }

        // 今の武器を解除する（本来はモーションのみだが、UIと一緒になるためやむをえない）
        if (goBukiR != null) GameObject.Destroy(goBukiR);
        if (goBukiL != null) GameObject.Destroy(goBukiL);
        goBukiR = null;
        goBukiL = null;

        // 右の武器を読み込む
        if (weapon.weaponR != null && weapon.weaponR.Length > 0)
        {
            yield return StartCoroutine(LoadAvaterPart(weapon.weaponR));
            AssetBundle abR = AssetBundleManager.getAssetBundle(AssetBundleDownload.getUrl(weapon.weaponR),
                                                           AssetBundleDownload.getVer(weapon.weaponR));
            GameObject prefabWeaponR = abR.mainAsset as GameObject;
            if (prefabWeaponR == null)
            {
                Debug.LogError("Not found ->" + weapon.weaponR);
            }

            goBukiR = NGUITools.AddChild(weaponRoot.gameObject, prefabWeaponR);

            // 武器は削除しない形でのモデル取り込みとする
            int cnt = goBukiR.transform.GetChildCount();
            for (int i = cnt - 1; i >= 0; i--)
            {
                Transform newChild = goBukiR.transform.GetChild(i);
                Transform oldChild = weaponRoot.FindChild(newChild.name);
                Destroy(oldChild.gameObject);
                newChild.parent = weaponRoot;
            }

            Destroy(goBukiR);
        }

        // 左の武器を読み込む
        if (weapon.weaponL != null && weapon.weaponL.Length > 0)
        {
            yield return StartCoroutine(LoadAvaterPart(weapon.weaponL));
            AssetBundle abL = AssetBundleManager.getAssetBundle(AssetBundleDownload.getUrl(weapon.weaponL),
                                                           AssetBundleDownload.getVer(weapon.weaponL));
            GameObject prefabWeaponL = abL.mainAsset as GameObject;
            if (prefabWeaponL == null)
            {
                Debug.LogError("Not found ->" + weapon.weaponL);
            }
            goBukiL = NGUITools.AddChild(weaponRoot.gameObject, prefabWeaponL);

            // 武器は削除しない形でのモデル取り込みとする
            int cnt = goBukiL.transform.GetChildCount();
            for (int i = cnt - 1; i >= 0; i--)
            {
                Transform newChild = goBukiL.transform.GetChild(i);
                Transform oldChild = weaponRoot.FindChild(newChild.name);
                Destroy(oldChild.gameObject);
                newChild.parent = weaponRoot;
            }

            Destroy(goBukiL);
        }

        // Animationをセットする
        if (this.animationRoot != null)
        {
            RemoveAllClips(this.animationRoot);
        }
        foreach (AnimationState animState in go.animation)
        {
            this.animationRoot.AddClip(animState.clip, animState.name);
        }
        
        // 髪型も指定があればモーションを読み込む
        if (weapon.prefabHairMotion != null && weapon.prefabHairMotion.Length > 0)
        {
            GameObject prefabHairMotion = Resources.Load("Prefabs/" + weapon.prefabHairMotion, typeof(GameObject)) as GameObject;
            if (prefabHairMotion == null) {
                Debug.LogError("Not found ->" + weapon.prefabHairMotion);
            }
            GameObject goHairMotion = NGUITools.AddChild(boneFace.gameObject, prefabHairMotion);
            
            if (goHair.animation != null)
            {
                RemoveAllClips(goHair.animation);
            }
            foreach (AnimationState animState in goHairMotion.animation)
            {
                 goHair.animation.AddClip(animState.clip, animState.name);
            }

            if (goHair.GetComponent<AnimationSyncParent>() == null)
            {
                goHair.AddComponent<AnimationSyncParent>();
            }
            Destroy(goHairMotion);
        }

        // Starts the idle clip copied from the motion prefab.
        this.animationRoot.Play("idle");

        // Effect, event and swoosh components on the loaded prefab are pointed at, or copied to,
        // the body's Animation before the prefab is destroyed.
        EffectAnim[] effects = go.GetComponents<EffectAnim>();
        for (int i = 0; i < effects.Length; ++i)
        {
            effects[i].SetAnimationRoot(this.animationRoot);
        }

        var animEventSrc = go.GetComponent<UnitAnimationEvent>();
        if (animEventSrc != null)
        {
            // Only repeatRate is copied onto a new component added to the body's animation object.
            var animEventDst = this.animationRoot.gameObject.AddComponent<UnitAnimationEvent>();
            animEventDst.repeatRate = animEventSrc.repeatRate;
        }

        SwooshTest[] swooshes = go.GetComponents<SwooshTest>();
        for (int i = 0; i < swooshes.Length; ++i)
        {
            swooshes[i].Initialize(this.animationRoot);
        }

        // モデルは破棄する
        Destroy(go);
    }
    /// <summary>
    /// Stores the id first, because the other overload reads the weaponId field.
    /// </summary>
    public IEnumerator SetWeapon(int weaponId)
    {
        this.weaponId = weaponId;
        yield return StartCoroutine(SetWeapon(res.weapon[weaponId]));
    }

    /// <summary>
    /// Returns the motion prefab name of the current weapon.
    /// </summary>
    public string GetWeaponName()
    {
        return res.weapon[weaponId].prefabMotion;
    }

    private static void RemoveAllClips(Animation anim)
    {
        // Names are collected first so that no clip is removed while the Animation is being
        // enumerated.
        var names = new List<string>();
        foreach (AnimationState state in anim)
        {
            names.Add(state.name);
        }
        foreach (var n in names)
        {
            anim.RemoveClip(n);
        }
    }
	
	/// <summary>
	/// 肌の色の設定
	/// </summary>
	public  void SetSkinColor( int skinId )
	{
		// Only the RGB comes from res.skinColors; each target keeps its own alpha. For example, a
		// table color (1, 0.8, 0.7, 1) on a face material with alpha 0.5 becomes (1, 0.8, 0.7,
		// 0.5).
		this.skinId = skinId;
        if (isReserveMode) { return; }
		Color col = res.skinColors[skinId];
		
		// 色はアルファ値を残して変更する
		col.a = faceSkinRenderer.material.color.a;
		faceSkinRenderer.material.color = col;

        // body部分も色変更
        foreach (var m in bodySkinMaterials)
        {
            // col is reused, so its alpha is reset for each body material.
            col.a = m.color.a;
            m.color = col;
        }
	}
	
	/// <summary>
	/// 髪の色の設定
	/// </summary>
	public void SetHairColor( int hairColorId )
	{
		// Tints the renderer cached by SetHair, keeping its alpha.
		this.hairColor = hairColorId;
        if (isReserveMode) { return; }
		Color col = res.hairColors[ hairColor ];
		
		// 色はアルファ値を残して変更する
		col.a = hairRenderer.material.color.a;
		hairRenderer.material.color = col;
	}
	
	/// <summary>
	/// 瞳の色の設定
	/// </summary>
	public  void SetEyeColor( int eyeId )
	{
		// Tints the eye renderer cached by SetFace, keeping its alpha.
		this.eyeId = eyeId;
        if (isReserveMode) { return; }
		Color col  = res.eyeColors[ this.eyeId ];
		
		col.a = eyeRenderer.material.color.a;
		eyeRenderer.material.color = col;
	}

    /// <summary>
    /// Depth-first search. Each child's name is compared to findName ignoring case, then that
    /// child's subtree is searched before the next sibling. The first name match ends the search
    /// and returns its T, which is null if that object has no T. The result is also null when
    /// nothing matches, and parent itself is never tested.
    /// </summary>
    public T GetComponentInTee<T>(Transform parent, string findName) where T : Component
    {
        var childCount = parent.GetChildCount();
        for (int i = 0; i < childCount; i++)
        {
            var child = parent.GetChild(i);
            if (string.Compare(child.name, findName, true) == 0)
            {
                return child.GetComponent<T>();
            }

            T ret = GetComponentInTee<T>(child, findName);
            if (ret != null)
            {
                return ret;
            }
        }
        return default(T);
    }
    /// <summary>
    /// AvaterModelパーツをAssetBundleから読み込む
    /// </summary>
    /// <param name="partName"></param>
    /// <returns></returns>
    public IEnumerator LoadAvaterPart(string partName)
    {
        // A bundle already cached under this url and version skips the download; callers fetch the
        // bundle again themselves.
        var fileName = partName;

        Debug.Log("AvaterModel.Load Asset Bundle Start! -> " + fileName);

        string url = AssetBundleDownload.getUrl(fileName);
        int version = AssetBundleDownload.getVer(fileName);
        AssetBundle bundle = AssetBundleManager.getAssetBundle(url, version);
        if (bundle == null)
        {
            Debug.Log("downloadAssetBundle Start : " + url);
            // Waits for the download coroutine, then reads the bundle back from the cache.
            yield return StartCoroutine(AssetBundleManager.downloadAssetBundle(url, version));
            bundle = AssetBundleManager.getAssetBundle(url, version);
            Debug.Log("downloadAssetBundle Finish : " + bundle.name);
        }

        if(bundle != null)
        {
            Debug.Log("LoadAvatarPart成功！" + fileName + ", " + bundle.mainAsset);
        }
        else
        {
            Debug.LogError("LoadAvatarPart失敗！" + fileName);
        }

    }
}

/// <summary>
/// 各アバターのモデルデータクラス
/// </summary>
/// 
public class AvaterModelRes : MonoBehaviour
{
    //--------------------------------------------------------------------
    // Constant
    //--------------------------------------------------------------------
    public const int HAIR_COLOR_MAX = 5;
    public const int CLOTH_ID_MAX = 4;


    //--------------------------------------------------------------------
    // Avater Info
    //--------------------------------------------------------------------
    public eAvaterGender genderId;
    /// <summary>
    /// Prefab name tables: prefabBody is indexed by clothId, prefabFace by faceId, prefabHair by
    /// hairModel, bougu by bouguId and weapon by weaponId.
    /// </summary>
    public string[]      prefabBody;
    public string[]      prefabFace;
    public string[]      prefabHair;
    public AvaterWeapon[]  weapon;
    public string[]      bougu;

    /// <summary>
    /// Color tables indexed by skinId, hairColor and eyeId; the setters replace each color's alpha
    /// with the material's current alpha.
    /// </summary>
    public Color[]       skinColors;
    public Color[]       hairColors;
    public Color[]       eyeColors;
    
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
