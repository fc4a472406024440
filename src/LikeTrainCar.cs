/*
 * Builds one train car on a Unity UI canvas from silhouette images and animates it on and off
 * screen. setData must run first. It creates the body, animal, yan, yanchong, door and lunzi
 * images as children and hides every piece but the body. It gives each piece a BoxCollider2D, and
 * only the body's starts enabled. The show methods reveal a piece and hand the enabled collider to
 * it, while the set methods swap a silhouette sprite or texture for its real one. Coroutines tween
 * the root between off-screen points and mDefPos.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LikeTrainCar : MonoBehaviour
{
    /// <summary>
    /// Shared by every car: the fixed distance in local units that TMoveTo advances per step.
    /// </summary>
    private static float moveSpeedNum = 20;

    public static LikeTrainCar gSelect { get; set; }

    public int mIndex;
    public int MCarID { get; set; }
    public float MScale { get; set; }

    private RawImage shadow { get; set; }
    private Image lunzi1shadow { get; set; }
    private GameObject roleContain { get; set; }
    private GameObject lunziContain { get; set; }
    private GameObject yanContain { get; set; }
    private Image lunzi2shadow { get; set; }
    private Image lunzi3shadow { get; set; }
    private Image yan { get; set; }
    private Image yanchong { get; set; }
    private Image roleshadow { get; set; }

    private RawImage door { get; set; }

    /// <summary>
    /// Resting local position; setDegPos forces its y to mYnum.
    /// </summary>
    public Vector3 mDefPos { get; set; }
    /// <summary>
    /// Body texture width times MScale, e.g. a 400-wide texture at scale 0.8 gives 320.
    /// </summary>
    public float mWidth;

    private BoxCollider2D carBox { get; set; }
    private BoxCollider2D lunbox { get; set; }
    private BoxCollider2D yanbox { get; set; }
    private BoxCollider2D yancongbox { get; set; }
    private BoxCollider2D rolebox { get; set; }

    public string mPrefab { get; set; }
    public string mType { get; set; }

    /// <summary>
    /// Set to true by setCarRole once the spine animal is attached; setData resets it to false.
    /// </summary>
    public bool isFinishset { get; set; }
    public float mYnum { get; set; }

    private LikeTrainSpine mSpine { get; set; }

    private Vector3 desPos { get; set; }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region 移动方法
    public void MoveIntBox()
    {
        // Starts at x 863 on the resting row, so the car slides in horizontally.
        var startPos = new Vector3(863, mDefPos.y, 0);
        StartCoroutine(TPlayMoveEffect(startPos, mDefPos));
    }

    IEnumerator TPlayMoveEffect(Vector3 _startPos, Vector3 _endPos)//列车进入屏幕
    {
        Vector3 pos0 = _startPos;
        Vector3 pos1 = _endPos;
        // Steps i by 0.1 and eases with sin(πi/2), which front-loads the motion: at i = 0.5 the
        // car has covered about 71% of the way. The loop stops short of i = 1, so the assignment
        // after it snaps to the exact end.
        for (float i = 0; i < 1.0f; i += 0.1f)
        {
            transform.localPosition = Vector3.Lerp(pos0, pos1, Mathf.Sin(Mathf.PI * 0.5f * i));
            yield return new WaitForSeconds(0.01f);
        }
        transform.localPosition = pos1;
    }

    public void MoveInt()
    {
        // Starts at y 1000 above the same x, so the car drops in vertically.
        var startPos = new Vector3(mDefPos.x, 1000, 0);
        StartCoroutine(TPlayMoveEffect(startPos, mDefPos));
    }


    public void MoveOut()
    {
        StartCoroutine(TMoveTo());
    }

    IEnumerator TMoveTo()
    {
        while (true)
        {
            // Moves a fixed 20 units toward desPos per step, whatever the frame time. It stops
            // once less than 20 units remain and leaves the car there without snapping.
            transform.localPosition += (desPos - transform.localPosition).normalized * moveSpeedNum;
            if (moveSpeedNum > Vector3.Distance(transform.localPosition, desPos))
            {
                break;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }
    #endregion 移动方法

    #region 设置显示
    public void setData(int _index, int _carid, float _scale, float _x, float _starty, string _type, string _prefab)
    {
        isFinishset = false;

        MCarID = _carid;
        mIndex = _index;
        MScale = _scale;
        mPrefab = _prefab;
        // Only ids below 5 get a scale-dependent lift. The exact float compares mean only 0.9,
        // 0.8, 0.7 and 0.6 match, and any other scale gives 0. Example: id 3 at 0.7 with _starty
        // 100 gives mYnum 141.
        float addY = 0;
        if (MCarID < 5)
        {
            if (MScale == 0.9f)
            {
                addY = 54;
            }
            else if (MScale == 0.8f)
            {
                addY = 47;
            }
            else if (MScale == 0.7f)
            {
                addY = 41;
            }
            else if (MScale == 0.6f)
            {
                addY = 34;
            }
        }
        else
        {
            if (MScale == 0.9f)
            {
                addY = 0;
            }
            else if (MScale == 0.8f)
            {
                addY = 0;
            }
            else if (MScale == 0.7f)
            {
                addY = 0;
            }
            else if (MScale == 0.6f)
            {
                addY = 0;
            }
        }
        addY += _starty;
        mYnum = addY;

        // MoveOut's target: x is half of Common.gWidth plus 500, on the car's own row.
        this.desPos = new Vector3(Common.gWidth * 0.5f + 500, mYnum, 0);


        // Examples: id 3 shadow gives "train_3_shadow", id 6 shadow gives the shared
        // "train_shadow", and any non-shadow type gives "train_6".
        string itemStr = "train_" + MCarID;
        mType = _type;
        if (_type == "shadow")
        {
            itemStr += "_shadow";
            if (MCarID > 4)
            {
                itemStr = "train_shadow";
            }
        }
        shadow = UguiMaker.newRawImage("trainbox", transform, "liketrain_texture", itemStr, true);
        mWidth = shadow.rectTransform.sizeDelta.x * MScale;
        shadow.transform.localPosition = getBoxPost();
        // Sits on the root and is the only collider enabled after setup; offset 110 matches the
        // body image's default y.
        carBox = gameObject.AddComponent<BoxCollider2D>();
        carBox.offset = new Vector2(0, 110);
        carBox.size = new Vector2(365, 252);
        carBox.enabled = true;

        // Creation order sets sibling order and so UGUI draw order: body at the bottom, then the
        // animal, the yan group and the door, with the lunzi group drawn over all of them.
        roleContain = UguiMaker.newGameObject("roleContain", transform);

        // Ids 5 and up reuse the full car texture as the door image, so showing the door covers
        // the body with it.
        var doorstr = "train_" + MCarID + "_door";
        if (MCarID > 4)
        {
            doorstr = "train_" + MCarID;
        }

        yanContain = UguiMaker.newGameObject("yanContain", transform);

        door = UguiMaker.newRawImage("train_door", transform, "liketrain_texture", doorstr, true);
        door.transform.localPosition = shadow.transform.localPosition;

        lunziContain = UguiMaker.newGameObject("lunziContain", transform);

        lunzi1shadow = UguiMaker.newImage("lunzi1shadow", lunziContain.transform, "liketrain_sprite", "lunzi_1_shadow", true, LoadResourcesEnum.Ab);
        lunzi1shadow.transform.localPosition = getlunziPost();

        if (MCarID < 5)
        {
            lunzi2shadow = UguiMaker.newImage("lunzi2shadow", lunziContain.transform, "liketrain_sprite", "lunzi_2_shadow", true, LoadResourcesEnum.Ab);
            // Wheels 2 and 3 are placed relative to wheel 1: for id 1 at (-72, 0) they land at
            // (20, -8) and (100, -8).
            lunzi2shadow.transform.localPosition = lunzi1shadow.transform.localPosition + new Vector3(92, -8, 0);

            lunzi3shadow = UguiMaker.newImage("lunzi3shadow", lunziContain.transform, "liketrain_sprite", "lunzi_2_shadow", true, LoadResourcesEnum.Ab);
            lunzi3shadow.transform.localPosition = lunzi2shadow.transform.localPosition + new Vector3(80, 0, 0); ;
        }

        lunbox = lunziContain.AddComponent<BoxCollider2D>();
        lunbox.size = new Vector2(300, 140);
        lunbox.enabled = false;

        // Both start hidden; showlunzi, setCarBox and setCarYanCong bring them back.
        closelunzi();
        closeDoor();

        // Ids 5 and up get no yan image or yanbox, so both stay null; later null checks rely on
        // that.
        var yancongstr = "yanchong_shadow";
        if (MCarID < 5)
        {
            yan = UguiMaker.newImage("yan", yanContain.transform, "liketrain_sprite", "yan_shadow", true, LoadResourcesEnum.Ab);
            yan.transform.localPosition = getyanPost();

            yanbox = yan.gameObject.AddComponent<BoxCollider2D>();
            yanbox.size = new Vector2(100, 160);
            yanbox.enabled = false;

            yancongstr = "yanchong_" + MCarID + "_shadow";
        }

        yanchong = UguiMaker.newImage("yanchong", yanContain.transform, "liketrain_sprite", yancongstr, true, LoadResourcesEnum.Ab);

        if (MCarID < 5)
        {
            // Only ids below 5 are resized; the others keep the size newImage gave them.
            yanchong.rectTransform.sizeDelta = getYancongSize();
        }

        yanchong.transform.localPosition = getyancongPost();

        yancongbox = yanchong.gameObject.AddComponent<BoxCollider2D>();
        yancongbox.size = new Vector2(100, 160);
        yancongbox.enabled = false;

        closeYancong();

        // The sprite name comes from mPrefab, e.g. "horse" gives "animal_horse_shadow".
        roleshadow = UguiMaker.newImage("role", roleContain.transform, "liketrain_sprite", "animal_" + mPrefab + "_shadow", true, LoadResourcesEnum.Ab);
        roleshadow.transform.localScale = getScale();
        roleshadow.transform.localPosition = getrolePost();

        rolebox = roleshadow.gameObject.AddComponent<BoxCollider2D>();
        rolebox.size = new Vector2(400, 530);

        // The root is scaled after the children are placed, so all child offsets shrink with it.
        transform.localScale = Vector3.one * MScale;
        rolebox.enabled = false;
        closeAnimal();

        // setDegPos replaces the y with mYnum, so only _x matters here; the car is then placed at
        // rest at once.
        setDegPos(new Vector3(_x, addY, 0));
        setToDegPos();
    }

    Vector2 getYancongSize()
    {
        var rs = new Vector2(53, 150);
        // Ids 2 and 4 share a wider layout, and each get* helper special-cases these two.
        if (MCarID == 2 || MCarID == 4)
        {
            rs = new Vector3(64, 150);
        }
        return rs;
    }

    Vector3 getrolePost()
    {
        var rs = new Vector3(0, 203, 0);
        if (MCarID < 5)
        {
            rs = new Vector3(-75, 115, 0);
            if (MCarID == 2 || MCarID == 4)
            {
                rs = new Vector3(-102, 115, 0);
            }
        }
        return rs;
    }

    Vector3 getyanPost()
    {
        var rs = new Vector3(80, 300, 0);
        if (MCarID == 2 || MCarID == 4)
        {
            rs = new Vector3(60, 332, 0);
        }
        return rs;
    }

    Vector3 getyancongPost()
    {
        var rs = new Vector3(105, 105, 0);
        if (MCarID < 5)
        {
            rs = new Vector3(100, 196, 0);
            if (MCarID == 2 || MCarID == 4)
            {
                rs = new Vector3(100, 210, 0);
            }
        }
        return rs;
    }

    Vector3 getBoxPost()
    {
        var rs = new Vector3(0, 110, 0);
        if (MCarID == 2 || MCarID == 4)
        {
            rs = new Vector3(1, 100, 0);
        }
        return rs;
    }

    Vector3 getlunziPost()
    {
        var rs = new Vector3(0, 62, 0);
        if (MCarID < 5)
        {
            rs = new Vector3(-72, 0, 0);
            if (MCarID == 2 || MCarID == 4)
            {
                rs = new Vector3(-112, 4, 0);
            }
        }
        return rs;
    }

    Vector3 getScale()
    {
        var rs = Vector3.one * 0.4f;
        // Only "horse" changes the default 0.4 (to 0.3); the other listed names fall through
        // unchanged.
        switch (mPrefab)
        {
            case "giraffe":
                break;
            case "dog":
                break;
            case "duck":
                break;
            case "horse":
                rs = Vector3.one * 0.3f;
                break;
            case "biddy":
                break;
        }
        return rs;
    }

    /// <summary>
    /// Must run before playSpineSuc or playSpineErr, which use mSpine. The spine is reparented into
    /// roleContain and placed 120 below the silhouette (150 for horse). The silhouette is then
    /// destroyed, so showAnimal belongs before this call.
    /// </summary>
    public void setCarRole(LikeTrainSpine spine)
    {
        isFinishset = true;
        rolebox.enabled = false;
        mSpine = spine;
        spine.transform.parent = roleContain.transform;
        var addp = new Vector3(0, -120, 0);
        if (mPrefab == "horse")
        {
            addp = new Vector3(0, -150, 0);
        }
        spine.transform.localPosition = roleshadow.transform.localPosition + addp;
        spine.closeBox();
        Destroy(roleshadow.gameObject);
    }

    public void playSpineSuc()
    {
        mSpine.PlaySuc();
    }

    public void playSpineErr()
    {
        mSpine.PlayErr();
    }

    /// <summary>
    /// Only for ids below 5, the only cars where yan and yanbox exist.
    /// </summary>
    public void setCarYan()
    {
        yan.sprite = ResManager.GetSprite("liketrain_sprite", "yan", LoadResourcesEnum.Ab);
        yanbox.enabled = false;
    }

    public void setCarYanCong()
    {
        var itemname = "yanchong_" + MCarID;
        // Ids 5 and up use the shared "yanchong" sprite and also reveal the door.
        if (MCarID > 4)
        {
            itemname = "yanchong";
            showDoor();
        }
        yanchong.sprite = ResManager.GetSprite("liketrain_sprite", itemname, LoadResourcesEnum.Ab);
        yancongbox.enabled = false;
    }

    public void setLunzi()
    {
        lunzi1shadow.sprite = ResManager.GetSprite("liketrain_sprite", "lunzi_1", LoadResourcesEnum.Ab);
        if (MCarID < 5)
        {
            lunzi2shadow.sprite = ResManager.GetSprite("liketrain_sprite", "lunzi_2", LoadResourcesEnum.Ab);
            lunzi3shadow.sprite = ResManager.GetSprite("liketrain_sprite", "lunzi_2", LoadResourcesEnum.Ab);
        }
    }

    public void setCarBox()
    {
        // Replaces the body silhouette with the non-shadow "train_" + id texture.
        shadow.texture = ResManager.GetTexture("liketrain_texture", "train_" + MCarID, LoadResourcesEnum.Ab);
        showDoor();
    }
    #endregion



    #region 显示隐藏元素
    public void showCarBox()
    {
        carBox.enabled = true;
    }


    void closeAnimal()
    {
        roleshadow.enabled = false;
    }

    public void showAnimal()
    {
        // Takes the click target away from yan before the animal's collider turns on.
        if (null != yanbox)
        {
            yanbox.enabled = false;
        }

        roleshadow.enabled = true;
        rolebox.enabled = true;
    }

    void closeYancong()
    {
        if (null != yan)
        {
            yan.enabled = false;
        }
        yanchong.enabled = false;
    }

    public void showYan()
    {
        if (null != yan)
        {
            yanbox.enabled = false;
            yan.enabled = true;
            yanbox.enabled = true;
        }
    }

    public void showYancong()
    {
        // Hands the click target from the lunzi group to yanchong.
        lunbox.enabled = false;
        yanchong.enabled = true;
        yancongbox.enabled = true;
    }

    void closelunzi()
    {
        // Deactivating the container hides all wheel images and lunbox together.
        lunziContain.active = false;
    }

    public void showlunzi()
    {
        // Hands the click target from the body to the lunzi group.
        carBox.enabled = false;
        lunziContain.active = true;
        lunbox.enabled = true;
    }

    void closeDoor()
    {
        door.enabled = false;
    }

    void showDoor()
    {
        door.enabled = true;
    }
    #endregion


    #region  设置坐标
    public void setDegPos(Vector3 pos)
    {
        // Only x of pos is kept: with mYnum 141, setDegPos((120, 999, 0)) stores (120, 141, 0).
        pos.y = mYnum;
        mDefPos = pos;
    }

    public void setToDegPos()
    {
        transform.localPosition = mDefPos;
    }
    #endregion
}
