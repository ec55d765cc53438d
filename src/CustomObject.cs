/*
 * Keeps a grid-placed piece whose shape is a list of cell offsets, and keeps its transform and
 * those offsets matched under rotation, flipping, standing upright and stretching. The shape is
 * held as parallel X/Y integer arrays: one pair for lying flat and two more for the upright poses,
 * with standType choosing which pair is live. Each public operation first turns the transform or
 * its collider child, then rewrites the affected offsets. It then rebuilds objectGridNo by passing
 * the current first cell back to SetObjectGridNo as the anchor, so that array must already hold a
 * valid first entry. Frame display, colour changes and a set of plain getters and setters expose
 * the state to other scripts.
 */
using UnityEngine;

public class CustomObject : MonoBehaviour
{
    [SerializeField]
    int[] objectElementX;
    [SerializeField]
    int[] objectElementY;

    [SerializeField]
    int[] standObjectElementX_0;
    [SerializeField]
    int[] standObjectElementY_0;

    [SerializeField]
    int[] standObjectElementX_1;
    [SerializeField]
    int[] standObjectElementY_1;

    [SerializeField]
    bool standOffsetFlg;

    [SerializeField]
    Vector3 elementNum;

    [SerializeField]
    bool scaleFlg;

    [SerializeField]
    Vector3 scaleRatio;

    [SerializeField]
    int scaleLimit;
    
    [SerializeField]
    Material[] changeColorMaterial;

    /// <summary>
    /// Every object here gets the same material in ChangeColor.
    /// </summary>
    public GameObject[] changeColorObject;

    [SerializeField]
    bool isRotation;

    [SerializeField]
    bool isReverse;

    [SerializeField]
    bool isScaleUp;

    [SerializeField]
    bool isScaleDown;

    [SerializeField]
    bool isStand0;

    [SerializeField]
    bool isStand1;

    [SerializeField]
    CustomFrameScript frameObject;

    /// <summary>
    /// RotObject steps through these values in order and wraps to UP when it reaches MAX.
    /// </summary>
    public enum ROT_TYPE{
        UP = 0,
    	RIGHT,
    	DOWN,
    	LEFT,
    	MAX,
    };

    ROT_TYPE rotType;

    public enum STAND_TYPE{
        NORMAL = 0,
        STAND_0,
        STAND_1,
        MAX,
    };

    /// <summary>
    /// Chooses which offset pair GetElement and SetObjectGridNo read.
    /// </summary>
    STAND_TYPE standType;

    // Gridの中心に合わせたオフセット 増やした要素も追加
    GridNo[] objectGridNo;

    /// <summary>
    /// objectNo is compared with these values; PENCIL is 3, the value MoveScaleOffset tests
    /// directly.
    /// </summary>
    public enum OBJ_TYPE{
    	NORMAL_ERASER = 0,
        BIG_ERASER,
        HEXAGON_ERASER,
        PENCIL,
        EQUILATERAL_TRIANGLE_RULER,
        RIGHT_TRIANGLE_RULER,
        PROTRACTOR,
        RULER,
        MAX,
    };

    /// <summary>
    /// Parsed from the GameObject name in Start, unless SetObjectNo overwrites it.
    /// </summary>
    int objectNo;

    int scaleNo;
    /// <summary>
    /// Toggles between 0 and 1 on each ReverseObject call. The pencil branch and the frame height
    /// both read it.
    /// </summary>
    int reverseNo;

    public enum OPERATION_TYPE{
        ROTATION = 0,
        REVERSE,
        SCALE_UP,
        SCALE_DOWN,
        STAND_0,
        STAND_1,
    };

    /// <summary>
    /// Local Z pulled back from the pencil collider child after MoveScaleOffset places it.
    /// </summary>
    float PENCIL_SCALE_OFFSET = 0.2f;

    int createObjNo;

    /// <summary>
    /// This sizing is provisional: SetObjectGridNo replaces the array with one sized to the live
    /// offset pair.
    /// </summary>
    void Awake() {
        // Gridのオフセットに合わせて変更したりもするので、new
        objectGridNo = new GridNo[this.objectElementX.Length];
    }

    // Use this for initialization
    void Start () {
        // A name such as "CustomObject_3(Clone)" reduces to "3", so objectNo becomes 3. Any other
        // leftover text makes int.Parse throw.
        string str = name.Replace("CustomObject_", string.Empty);

        // (Clone)を削除
        str = str.Replace("(Clone)", string.Empty);

        // int型に変更
        objectNo = int.Parse(str);
    }
    
    // Update is called once per frame
    void Update () {
    }

    // ※回転したら、配列を入れ替える
    public void RotObject() {
        // Turns the piece a quarter turn and maps each flat offset (x, y) to (-y, x). For example,
        // X={0,1}, Y={0,2} swaps to X={0,2}, Y={0,1}, and negating X[1] gives X={0,-2}, Y={0,1}.
        // Both stand pairs get the same mapping, so they stay valid after the turn.
        transform.AddLocalEulerAnglesY(90f);

        ++rotType;
        if(rotType == ROT_TYPE.MAX) {
            rotType = ROT_TYPE.UP;
        }

        // Only the array references are exchanged; no elements are copied.
        Swap(ref objectElementX, ref objectElementY);

        // マイナスにするやつ
        for(int i = 1; i < objectElementX.Length; i++)
        {
            objectElementX[i] *= -1;
        }

        Swap(ref standObjectElementX_0, ref standObjectElementY_0);

        // マイナスにするやつ
        for(int i = 1; i < standObjectElementX_0.Length; i++)
        {
            standObjectElementX_0[i] *= -1;
        }

        Swap(ref standObjectElementX_1, ref standObjectElementY_1);

        // マイナスにするやつ
        for(int i = 1; i < standObjectElementX_1.Length; i++)
        {
            standObjectElementX_1[i] *= -1;
        }

        // Rebuilds the absolute cells around the unchanged first cell, using whichever offset pair
        // standType selects.
        GridNo newGridNo = new GridNo();
        newGridNo.x = GetObjectGridNo().x;
        newGridNo.y = GetObjectGridNo().y;
        SetObjectGridNo(newGridNo);
    }

    /// <summary>
    /// Flips the piece over. Non-pencil pieces turn 180° about Z and mirror their flat offsets
    /// along the axis that matches the facing. The pencil instead flips only its collider child
    /// about X. The stand pairs are never mirrored here.
    /// </summary>
    public void ReverseObject() {
        // 回転
        if(objectNo != (int)OBJ_TYPE.PENCIL) {
            // A 180° turn about Z mirrors screen X when facing UP or DOWN and screen Y when facing
            // RIGHT or LEFT, so that offset component is negated.
            transform.AddLocalEulerAnglesZ(180f);

            switch(rotType){
            // X座標をマイナスにする
            case ROT_TYPE.UP:
            case ROT_TYPE.DOWN:

                for(int i = 1; i < objectElementX.Length; i++)
                {
                    this.objectElementX[i] *= -1;
                }

                break;

            // Y座標をマイナスにする
            case ROT_TYPE.RIGHT:
            case ROT_TYPE.LEFT:

                for(int i = 1; i < objectElementY.Length; i++)
                {
                    this.objectElementY[i] *= -1;
                }

                break;
            }

            GridNo newGridNo = new GridNo();
            newGridNo.x = GetObjectGridNo().x;
            newGridNo.y = GetObjectGridNo().y;
            SetObjectGridNo(newGridNo);
        } else {
            // Transformの中から、MeshColliderがついているものを探す
            foreach(Transform child in transform) {
                if(child.GetComponent<MeshCollider>()) {
                    if(reverseNo == 0) {
                        Vector3 pos = child.transform.position;
                        // The pivot sits ((scaleNo + 2.5) / 2) grid cells above the child. At
                        // scaleNo 0 with a grid size of 2, that is 1.25 × 2 = 2.5 units up, so the
                        // flip tracks the pencil's current length.
                        Vector3 rotPos = new Vector3(pos.x, child.transform.position.y + ((scaleNo + 2.5f) / 2) * CustomGridManager.GetGridSize().x, child.transform.position.z);
                        child.RotateAround(rotPos, new Vector3(1, 0, 0), 180f);
                    }
                    else if(reverseNo == 1) {
                        // 微々たるズレを戻す
                        child.SetLocalPosition(0f, 0f, -0.093f);
                        // Rather than flipping back about the same pivot, the second reverse snaps
                        // the child to a fixed local pose.
                        child.localRotation = Quaternion.identity; //向きを初期化
                    }
                }
            }
        }

        // The toggle runs for both branches, so ReverseObject's frame height and the pencil branch
        // stay in step.
        reverseNo = reverseNo == 0 ? 1 : 0;
    }

    // 自立させる 縦にする
    public void StandObject(STAND_TYPE _type) {
        // From lying flat, a pose is entered only if its offset arrays are non-empty. From any
        // upright pose, either request lays the piece back to NORMAL. In that case the rotation
        // undone is the one matching _type, not the stored pose.
        if(standType == STAND_TYPE.NORMAL) {
            if(_type == STAND_TYPE.STAND_0 && standObjectElementX_0.Length > 0) {
                transform.AddLocalEulerAnglesZ(90);
                this.standType = _type;
                // Runs after standType is updated, because MoveStandOffset picks its direction
                // from the new value.
                MoveStandOffset();
            }
            else if(_type == STAND_TYPE.STAND_1 && standObjectElementX_1.Length > 0) {
                transform.AddLocalEulerAnglesX(-90);
                this.standType = _type;
                MoveStandOffset();
            }
        }
        else {
            if(_type == STAND_TYPE.STAND_0 && standObjectElementX_0.Length > 0) {
                transform.AddLocalEulerAnglesZ(-90);
                this.standType = STAND_TYPE.NORMAL;
                MoveStandOffset();
            }
            else if(_type == STAND_TYPE.STAND_1 && standObjectElementX_1.Length > 0) {
                transform.AddLocalEulerAnglesX(90);
                this.standType = STAND_TYPE.NORMAL;
                MoveStandOffset();
            }
        }

        // Runs even when no pose change happened, which simply rebuilds the same cells.
        GridNo newGridNo = new GridNo();
        newGridNo.x = GetObjectGridNo().x;
        newGridNo.y = GetObjectGridNo().y;
        SetObjectGridNo(newGridNo);
    }

    // 自立したらoffsetを移動
    void MoveStandOffset() {
        if(standOffsetFlg) {
            // With a grid size of 2, offset is 1. Standing moves children down by 1; returning to
            // NORMAL flips the sign and moves them up by 1.
            float offset = CustomGridManager.GetGridSize().x / 2;
            if(standType == STAND_TYPE.NORMAL) {
                offset *= -1;
            }
            foreach(Transform child in transform) {
                child.AddLocalPositionY(-offset);
            }
        }
    }

    /// <summary>
    /// Lengthens or shortens a scalable piece by one cell. Scaling up is allowed while scaleNo &lt;
    /// scaleLimit, and scaling down while scaleNo &gt; 0. Only the flat offset arrays change
    /// length.
    /// </summary>
    public void ScalingObject(bool _scaleUp) {
        if(!scaleFlg) {
            return;
        }

        if(_scaleUp && scaleNo < scaleLimit) {
            ++scaleNo;

            ScaleObj(_scaleUp);

            // 要素を増やす
            System.Array.Resize<int>(ref objectElementX, (objectElementX.Length + 1));
            System.Array.Resize<int>(ref objectElementY, (objectElementY.Length + 1));

            // 最小値を抜き出し
            int val = 0;

            // The newly added slot already holds 0 when the search runs, which does not move the
            // min or max because val starts at 0.
            switch(rotType) {
            case ROT_TYPE.UP:
                for(int i = 0; i < objectElementY.Length; i++)
                {
                    if(objectElementY[i] < val) {
						val = objectElementY[i];
					}
				}
                objectElementX[objectElementX.Length - 1] = 0;
				objectElementY[objectElementY.Length - 1] = val - 1;
                break;

            case ROT_TYPE.RIGHT:
                for(int i = 0; i < objectElementX.Length; i++)
                {
                    if(objectElementX[i] > val) {
						val = objectElementX[i];
					}
				}
                objectElementX[objectElementX.Length - 1] = val + 1;
				objectElementY[objectElementY.Length - 1] = 0;
                break;

            case ROT_TYPE.DOWN:
                for(int i = 0; i < objectElementY.Length; i++)
                {
                    if(objectElementY[i] > val) {
						val = objectElementY[i];
					}
				}
                objectElementX[objectElementX.Length - 1] = 0;
				objectElementY[objectElementY.Length - 1] = val + 1;
                break;

            case ROT_TYPE.LEFT:
                for(int i = 0; i < objectElementX.Length; i++)
                {
                    if(objectElementX[i] < val) {
						val = objectElementX[i];
					}
				}
                objectElementX[objectElementX.Length - 1] = val - 1;
				objectElementY[objectElementY.Length - 1] = 0;
                break;
            }
        }
        else if(!_scaleUp && scaleNo > 0) {
            --scaleNo;

            ScaleObj(_scaleUp);

            // 要素を減らす
            System.Array.Resize<int>(ref objectElementX, (objectElementX.Length - 1));
            System.Array.Resize<int>(ref objectElementY, (objectElementY.Length - 1));
        }
        GridNo newGridNo = new GridNo();
        newGridNo.x = GetObjectGridNo().x;
        newGridNo.y = GetObjectGridNo().y;
        SetObjectGridNo(newGridNo);
    }

    void ScaleObj(bool _scaleUp) {
        // Each axis step is scaleRatio / elementNum. With elementNum.x = 4 and scaleRatio.x = 1,
        // the collider children grow by 0.25 per step.
        Vector3 _scale = elementNum;

        if(_scale.x > 0) {
            _scale.x = (1 / elementNum.x) * scaleRatio.x;
        }

        if(_scale.y > 0) {
            _scale.y = (1 / elementNum.y) * scaleRatio.y;
        }

        if(_scale.z > 0) {
            _scale.z = (1 / elementNum.z) * scaleRatio.z;
        }

        // Transformの中から、MeshColliderがついているものを探す
        foreach(Transform child in transform) {
            // Only children carrying a MeshCollider are resized; other children, such as the
            // frame, keep their scale.
            if(child.GetComponent<MeshCollider>()) {
                if(_scaleUp) {
                    child.AddLocalScale(_scale.x, _scale.y, _scale.z);
                }
                else {
                    child.AddLocalScale(-_scale.x, -_scale.y, -_scale.z);
                }
            }
        }
    }

    // 鉛筆
    void MoveScaleOffset() {
        // Places the pencil's collider child halfway between the anchor cell and the cell one past
        // the far end in the facing direction, then pulls it back by PENCIL_SCALE_OFFSET. The
        // midpoint is written to world Z for UP and DOWN, and to world X for RIGHT and LEFT.
        if(objectNo == 3) {
            Vector3 offset = SingletonCustom<CustomGridManager>.Instance.GetGridPos(GetObjectGridNo().x, GetObjectGridNo().y);

            offset.y = 0;

            int val = 0;

            float posZ = 0f;

            // Transformの中から、MeshColliderがついているものを探す
            foreach(Transform child in transform) {
                if(child.GetComponent<MeshCollider>()) {
                    switch(rotType) {
                    case ROT_TYPE.UP:
                        for(int i = 0; i < objectElementY.Length; i++)
                        {
                            if(objectElementY[i] < val) {
                                val = objectElementY[i];
                            }
                        }
                        posZ = (offset.z + SingletonCustom<CustomGridManager>.Instance.GetGridPos(0, GetObjectGridNo().y + val - 1).z) / 2;
                        child.position = new Vector3(child.position.x, child.position.y, posZ);
                        break;

                    case ROT_TYPE.RIGHT:
                        for(int i = 0; i < objectElementX.Length; i++)
                        {
                            if(objectElementX[i] > val) {
                                val = objectElementX[i];
                            }
                        }
                        posZ = (offset.x + SingletonCustom<CustomGridManager>.Instance.GetGridPos(GetObjectGridNo().x + val + 1, 0).x) / 2;
                        child.position = new Vector3(posZ, child.position.y, child.position.z);
                        break;

                    case ROT_TYPE.DOWN:
                        for(int i = 0; i < objectElementY.Length; i++)
                        {
                            if(objectElementY[i] > val) {
                                val = objectElementY[i];
                            }
                        }
                        posZ = (offset.z + SingletonCustom<CustomGridManager>.Instance.GetGridPos(0, GetObjectGridNo().y + val + 1).z) / 2;
                        child.position = new Vector3(child.position.x, child.position.y, posZ);
                        break;

                    case ROT_TYPE.LEFT:
                        for(int i = 0; i < objectElementX.Length; i++)
                        {
                            if(objectElementX[i] < val) {
                                val = objectElementX[i];
                            }
                        }
                        posZ = (offset.x + SingletonCustom<CustomGridManager>.Instance.GetGridPos(GetObjectGridNo().x + val - 1, 0).x) / 2;
                        child.position = new Vector3(posZ, child.position.y, child.position.z);
                        break;
                    }
                    child.AddLocalPositionZ(-PENCIL_SCALE_OFFSET);
                }
            }
        }
    }

    /// <summary>
    /// Swaps the two references the caller passed by ref, so the caller's fields end up pointing at
    /// each other's arrays.
    /// </summary>
    void Swap(ref int[] x, ref int[] y) {
        var temp = x;
        x = y;
        y = temp;
    }

    public void ChangeColor(int _colorNo) {
        for(int i = 0; i < changeColorObject.Length; ++i)
        {
            // A _colorNo outside changeColorMaterial throws IndexOutOfRangeException.
            changeColorObject[i].renderer.material = changeColorMaterial[_colorNo];
        }
    }

    // Getter
    public void GetElement(out int[] _x, out int[] _y) {
        if(standType == STAND_TYPE.STAND_0){
            _x = standObjectElementX_0;
            _y = standObjectElementY_0;
        }
        else if(standType == STAND_TYPE.STAND_1) {
            _x = standObjectElementX_1;
            _y = standObjectElementY_1;
        }
        else {
            _x = objectElementX;
            _y = objectElementY;
        }
    }

    /// <summary>
    /// Same as above but for an explicitly given pose, whatever the current standType.
    /// </summary>
    public void GetElement(out int[] _x, out int[] _y, STAND_TYPE _type) {
        if(_type == STAND_TYPE.STAND_0){
            _x = standObjectElementX_0;
            _y = standObjectElementY_0;
        }
        else if(_type == STAND_TYPE.STAND_1) {
            _x = standObjectElementX_1;
            _y = standObjectElementY_1;
        }
        else {
            _x = objectElementX;
            _y = objectElementY;
        }
    }

    // Setter
    public void SetElement(int[] _elementX, int[] _elementY) {
        // Stores the given arrays by reference without rebuilding objectGridNo; call
        // SetObjectGridNo afterwards to refresh the cells.
        objectElementX = _elementX;
        objectElementY = _elementY;
    }

    /// <summary>
    /// Each cell is the anchor plus its offset. Anchor (5,3) with X={0,-2}, Y={0,1} yields (5,3)
    /// and (3,4).
    /// </summary>
    public void SetObjectGridNo(GridNo _gridNo) {
        int[] _x;
        int[] _y;
        if(standType == STAND_TYPE.STAND_0){
            _x = standObjectElementX_0;
            _y = standObjectElementY_0;
        }
        else if(standType == STAND_TYPE.STAND_1) {
            _x = standObjectElementX_1;
            _y = standObjectElementY_1;
        }
        else {
            _x = objectElementX;
            _y = objectElementY;
        }
        // Gridのオフセットに合わせて変更したりもするので、new
        objectGridNo = new GridNo[_x.Length];
        if(objectGridNo != null) {
            for(int i = 0; i < objectGridNo.Length; i++)
            {
                objectGridNo[i] = new GridNo(_gridNo.x + _x[i], _gridNo.y + _y[i]);
            }
        }
        else {
            Debug.LogError("グリッド番号の変数がnull");
        }
    }

    // こいつだけ 消去調査 動的プロットに使う 最初だけ
    public GridNo GetObjectGridNo() {
        // This is the cell of offset 0. The operations feed it back as the anchor, so the piece
        // keeps its place only while offset 0 is (0,0).
        return objectGridNo[0];
    }

    public void GetObjectGridNoAll(out GridNo[] _gridNo) {
        // Fills a new array element by element, so resizing the result leaves objectGridNo
        // untouched.
        _gridNo = new GridNo[objectGridNo.Length];
        for(int i = 0; i < objectGridNo.Length; i++)
        {
            _gridNo[i] = objectGridNo[i];
        }
    }

    public void SetObjectNo(int _no) {
        objectNo = _no;
    }

    public int GetObjectNo(){
        return objectNo;
    }

    public void SetRotNo(int _no) {
        // Only the field changes. The transform and offset arrays are not rotated, so the caller
        // must keep them consistent. The same holds for the other Set*No methods below.
        rotType = (ROT_TYPE)_no;
    }

    public int GetRotNo(){
        return (int)rotType;
    }

    public ROT_TYPE GetRotType() {
        return rotType;
    }

    public void SetScaleNo(int _no) {
        scaleNo = _no;
    }

    public int GetScaleNo() {
        return scaleNo;
    }

    public void SetStandNo(int _no) {
        standType = (STAND_TYPE)_no;
    }

    public int GetStandNo() {
        return (int)standType;
    }

    public STAND_TYPE GetStandType() {
        return standType;
    }

    public bool IsStandOffset() {
        return standOffsetFlg;
    }

    public void SetReverseNo(int _no) {
        reverseNo = _no;
    }

    public int GetReverseNo() {
        return reverseNo;
    }

    public int GetScaleLimitNum() {
        return scaleLimit;
    }

    public Vector3 GetElementNum() {
        return elementNum;
    }

    public Vector3 GetScaleRatio() {
        return scaleRatio;
    }

    public Vector3 GetPencilLocalPos() {
        if(objectNo == (int)OBJ_TYPE.PENCIL) {
            foreach(Transform child in transform) {
                // The loop returns on its first child, so this is the first child's local
                // position. It falls through to zero for non-pencils or a childless object.
                return child.localPosition;
            }
        }

        return Vector3.zero;
    }

    public void SetCreateObjNo(int _no) {
        createObjNo = _no;
    }

    public int GetCreateObjNo() {
        return createObjNo;
    }

    public Vector3 GetCenterPos() {

        foreach(Transform child in transform) {
            // Returns the first child's local position, or the object's own local position when it
            // has no children.
            return child.localPosition;
        }

        return transform.localPosition;
    }

    public bool IsOperation(OPERATION_TYPE _type) {
        switch(_type) {
        case OPERATION_TYPE.ROTATION:
            return isRotation;
        case OPERATION_TYPE.REVERSE:
            return isReverse;
        case OPERATION_TYPE.SCALE_UP:
            return isScaleUp;
        case OPERATION_TYPE.SCALE_DOWN:
            return isScaleDown;
        case OPERATION_TYPE.STAND_0:
            return isStand0;
        case OPERATION_TYPE.STAND_1:
            return isStand1;
        }
        // Any value outside the six listed cases reports the operation as not allowed.
        return false;
    }

    public void ShowFrame(Color _color) {
        if(frameObject) {
            frameObject.gameObject.SetActive(true);
            // Only the flat pose shows the per-step scale frame, and only for pieces that can
            // scale up or down.
            switch(standType) {
            case STAND_TYPE.NORMAL:
                frameObject.ShowFrame(CustomFrameScript.OBJECT_FRAME_TYPE.NORMAL, _color);
                if(isScaleUp || isScaleDown) {
                    frameObject.ShowScaleFrame(scaleNo, _color);
                }
                break;
            case STAND_TYPE.STAND_0:
                frameObject.ShowFrame(CustomFrameScript.OBJECT_FRAME_TYPE.STAND_0, _color);
                break;
            case STAND_TYPE.STAND_1:
                frameObject.ShowFrame(CustomFrameScript.OBJECT_FRAME_TYPE.STAND_1, _color);
                break;
            }

            // The frame sits at +3.6 local Y normally and at -3.6 once flipped. The exception is a
            // flipped piece in STAND_1, whose frame stays at +3.6.
            if(reverseNo == 0) {
                frameObject.transform.SetLocalPositionY(3.6f);
            }
            else {
                frameObject.transform.SetLocalPositionY(-3.6f);
                if(standType == STAND_TYPE.STAND_1) {
                    frameObject.transform.SetLocalPositionY(3.6f);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when no frame is assigned; ShowFrame turns the frame back on.
    /// </summary>
    public void HideFrame() {
        if(frameObject) {
            frameObject.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same pose and height rules as ShowFrame, but recolours the existing frame; it also activates
    /// the frame if it was hidden.
    /// </summary>
    public void ChangeFrameColor(Color _color) {
        if(frameObject) {
            frameObject.gameObject.SetActive(true);
            switch(standType) {
            case STAND_TYPE.NORMAL:
                frameObject.ChangeFrameColor(CustomFrameScript.OBJECT_FRAME_TYPE.NORMAL, _color);
                if(isScaleUp || isScaleDown) {
                    frameObject.ChangeScaleFrameColor(scaleNo, _color);
                }
                break;
            case STAND_TYPE.STAND_0:
                frameObject.ChangeFrameColor(CustomFrameScript.OBJECT_FRAME_TYPE.STAND_0, _color);
                break;
            case STAND_TYPE.STAND_1:
                frameObject.ChangeFrameColor(CustomFrameScript.OBJECT_FRAME_TYPE.STAND_1, _color);
                break;
            }

            if(reverseNo == 0) {
                frameObject.transform.SetLocalPositionY(3.6f);
            }
            else {
                frameObject.transform.SetLocalPositionY(-3.6f);
                if(standType == STAND_TYPE.STAND_1) {
                    frameObject.transform.SetLocalPositionY(3.6f);
                }
            }
        }
    }
}
