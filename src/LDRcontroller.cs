/*
 * Builds a brick model from LDR text and runs a pick-and-place game on it. StartGame turns each
 * line into a prefab instance under legoPivot, clones every part as a loose physics piece under
 * legoSelectPart, hides the model parts, then reveals them one by one through ShowNextPart. Update
 * and FixedUpdate let the player drag and throw pieces; clicking the piece whose name and first
 * material match the current part sends it flying in through MovingPart, and FinishMovingPart
 * shows the model part and ends the level after the last. partIndex and nextMats are the state
 * these steps share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Globalization;
using DG.Tweening;
using ValteRo;

public class LDRcontroller : MonoBehaviour
{
    /// <summary>
    /// Only Gaming lets Update handle input; LevelFinish sets Finish.
    /// </summary>
    GameState state;
    
    public SelfRotate legoPivot;

    public Transform legoSelectPart;

    /// <summary>
    /// Model parts in file order; partIndex points at the one to place next, and the loose pieces
    /// are clones of these.
    /// </summary>
    List<GameObject> legoPartList = new List<GameObject>();

    public TextAsset ldr;

    int partIndex;

    public Material highLightMat;
    /// <summary>
    /// Real materials of the current part, saved before it is shown with highLightMat; picks are
    /// matched against nextMats[0], and MovingPart puts them back.
    /// </summary>
    Material[] nextMats;

    public Transform dizuoPivot;

    Ray ray;
    RaycastHit hit;

    /// <summary>
    /// Last queueCount drag speeds; their average becomes the release velocity, so a fast drag
    /// throws the piece.
    /// </summary>
    Queue<Vector3> moveSpeedQue = new Queue<Vector3>();
    const int queueCount = 3;

    Vector3 moveSpeed;


    Rigidbody dragingObj;
    Vector3 dragOffset;
    /// <summary>
    /// Null on the first drag step, so the jump from the piece to the cursor is never sampled as a
    /// speed.
    /// </summary>
    Vector3? lastPoint;

    public void StartGame(string levelStr)
    {
        state = GameState.Gaming;
        dizuoPivot.position = Vector3.zero;
        legoPivot.transform.position = Vector3.zero;
        foreach (Transform tf in legoPivot.transform)
        {
            Destroy(tf.gameObject);
        }
        foreach (Transform tf in legoSelectPart)
        {
            Destroy(tf.gameObject);
        }
        legoPivot.transform.localScale = new Vector3(1, 1, 1);
        legoPivot.transform.rotation = Quaternion.Euler(0, -150f, 0);
        legoPartList.Clear();
        // Starts at -1 so the first ShowNextPart moves to part 0.
        partIndex = -1;
        // SelfRotate on legoPivot stays off until the first piece lands in MovingPart.
        legoPivot.enabled = false;

        levelStr = levelStr.ToLower();
        // Lowercasing lets the '0 step' marker match in any case; only text before the first blank
        // line is used, and each marker starts a new step.
        var mainDat = levelStr.Split(new string[] { System.Environment.NewLine + System.Environment.NewLine }, System.StringSplitOptions.RemoveEmptyEntries);
        var steps = mainDat[0].Split(new string[] { "0 step" }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var step in steps)
        {
            CreateStepModels(step);
        }

        CreateFindingParts();
        // Model parts stay hidden until placed; ShowNextPart reveals only the current one, tinted.
        foreach (var part in legoPartList)
        {
            part.SetActive(false);
        }

        ShowNextPart();

        //资源回收
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // Mirrors the model in X; set after parsing, so parts and clones are all created under an
        // unmirrored pivot.
        legoPivot.transform.localScale = new Vector3(-1, 1, 1);
    }

    void CreateStepModels(string stepString)
    {
        var lines = stepString.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (var line in lines)
        {
            CreateModel(line);
        }
    }

    void CreateModel(string modelLine)
    {
        // Tokens read: [1] colour, [2..4] position, [5..13] the 3x3 matrix, [14] file name; a line
        // with fewer than 15 tokens makes the indexing throw.
        var modelList = modelLine.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        float colorIndex = 4;
        // An unreadable colour token is logged and the colour stays 4.
        try
        {
            colorIndex = float.Parse(modelList[1]);
        }
        catch
        {
            Debug.LogError(modelLine);
        }
        float x = float.Parse(modelList[2], CultureInfo.InvariantCulture);
        float y = float.Parse(modelList[3], CultureInfo.InvariantCulture);
        float z = float.Parse(modelList[4], CultureInfo.InvariantCulture);
        float a = float.Parse(modelList[5], CultureInfo.InvariantCulture);
        float b = float.Parse(modelList[6], CultureInfo.InvariantCulture);
        float c = float.Parse(modelList[7], CultureInfo.InvariantCulture);
        float d = float.Parse(modelList[8], CultureInfo.InvariantCulture);
        float e = float.Parse(modelList[9], CultureInfo.InvariantCulture);
        float f = float.Parse(modelList[10], CultureInfo.InvariantCulture);
        float g = float.Parse(modelList[11], CultureInfo.InvariantCulture);
        float h = float.Parse(modelList[12], CultureInfo.InvariantCulture);
        float i = float.Parse(modelList[13], CultureInfo.InvariantCulture);

        //转换矩阵
        Matrix4x4 aMatrix = new Matrix4x4(new Vector4(a, b, c, x), new Vector4(d, e, f, y), new Vector4(g, h, i, z), new Vector4(0, 0, 0, 1));
        // The constructor takes columns, so a..i land transposed and x,y,z fill row 3; this then
        // appends Euler(180,-30,0) and a 0.01 scale, so a file offset of 100 becomes 1 unit.
        aMatrix *= Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(180, -30, 0), Vector3.one * 0.01f);



        // The 15th token, minus .dat and stray CR or LF, names the prefab under BlenderExport.
        string fileName = modelList[14].Replace(".dat", "");
        fileName = fileName.Replace("\r", "");
        fileName = fileName.Replace("\n", "");
        Material mat;


        // Lookup tries the plain, transparent, metal and rubber folders in that order; the first
        // Material_<colour> found wins.
        mat = Resources.Load("BlenderExport/Materials/Material_" + colorIndex, typeof(Material))as Material;
        if (mat == null)
        {
            mat = Resources.Load("BlenderExport/TrasMaterials/Material_" + colorIndex, typeof(Material)) as Material;
        }
        if (mat == null)
        {
            mat = Resources.Load("BlenderExport/MetalMaterials/Material_" + colorIndex, typeof(Material)) as Material;
        }
        if (mat == null)
        {
            mat = Resources.Load("BlenderExport/RubberMaterials/Material_" + colorIndex, typeof(Material))as Material;
        }


        GameObject prefab = Resources.Load<GameObject>("BlenderExport/" + fileName);

        // A missing prefab logs its path and the line is skipped, so it never enters legoPartList.
        if (!prefab)
        {
            print("BlenderExport/" + fileName);
            return;
        }

        // Row 3 of this matrix holds the file's position, turned and scaled like the rotation rows.
        Vector3 pos = aMatrix.GetRow(3);
        // Each part is parented to legoPivot.
        GameObject tempPart = Instantiate(prefab, pos, getRotationFromMatrix(aMatrix), legoPivot.transform);
        Vector3 scale = tempPart.transform.localScale;
        // Negating X mirrors each part in place.
        scale.x *= -1;
        tempPart.transform.localScale = scale;
        legoPartList.Add(tempPart);
        // The suffix is dropped so model parts and their loose copies share a name, which Update
        // and ShowTint compare.
        tempPart.name = tempPart.name.Replace("(Clone)", "");
        MeshRenderer renderer = tempPart.GetComponent<MeshRenderer>();
        // Without a material the prefab keeps its own, and the colour is logged.
        if (mat != null)
        {
            renderer.sharedMaterial = mat;
            for (int indexM = 0; indexM < renderer.sharedMaterials.Length; indexM++)
            {
                renderer.sharedMaterials[indexM] = mat;
            }
        }
        else
        {
            print("Material_" + colorIndex);
        }

    }

    void CreateFindingParts()
    {
        foreach (var part in legoPartList)
        {
            // Each piece starts at a random spot within 1.5 units of (0,0,-5), with its height
            // reset into 0.5..1.
            Vector3 rndPosW = Random.insideUnitSphere * 1.5f + new Vector3(0,0,-5);
            rndPosW.y = Random.Range(0.5f, 1);
            // Cloned while the model parts are still active, so pieces appear although the parts
            // are hidden right after.
            GameObject findingPart = Instantiate(part, rndPosW, Quaternion.identity);
            findingPart.name = findingPart.name.Replace("(Clone)", "");

            // Layer 11 is what the pick raycast in Update targets; continuous collision detection
            // suits pieces thrown fast.
            BoxCollider findingBoxCollider = findingPart.AddComponent<BoxCollider>();
            findingBoxCollider.size = findingBoxCollider.size;
            Rigidbody findingRigidbody = findingPart.AddComponent<Rigidbody>();
            findingRigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
            findingPart.layer = 11;
            findingPart.transform.parent = legoSelectPart;

        }
    }

    void ShowNextPart()
    {
        // Past the last part it returns without changes; the level end comes from
        // FinishMovingPart.
        partIndex++;
        if (partIndex >= legoPartList.Count)
        {
            return;
        }


        // Stops any ShowTint pulse and puts every piece back to scale 100.
        Renderer[] renders = legoSelectPart.GetComponentsInChildren<Renderer>();
        foreach (var render in renders)
        {
            render.transform.DOKill();
            render.transform.localScale = Vector3.one * 100;
        }

        GameObject curPart = legoPartList[partIndex];
        // Saves the part's materials before swapping in highLightMat, so picks can be matched and
        // MovingPart can restore them.
        nextMats = legoPartList[partIndex].GetComponent<Renderer>().sharedMaterials;
        curPart.SetActive(true);

        // NextFind copies the part before the swap below, so the preview keeps the real colours.
        NextFind.Instance.ShowNext(legoPartList[partIndex]);
        legoPartList[partIndex].GetComponent<Renderer>().sharedMaterials = new Material[] { highLightMat };
    }

    void LevelFinish()
    {
        state = GameState.Finish;
        legoPivot.transform.position = Vector3.zero;
        // Model and base slide to z -4.7 over 0.75 s while GamingUI shows the win.
        legoPivot.transform.DOMoveZ(-4.7f, 0.75f);
        dizuoPivot.position = Vector3.zero;
        dizuoPivot.DOMoveZ(-4.7f, 0.75f);
        GamingUI.Instance.GameWin(false);
    }

    void Update()
    {
        // Input is ignored outside Gaming, including after LevelFinish.
        if (state != GameState.Gaming)
        {        
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Presses over UI are left to the UI.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            // Refilling with zeros keeps queueCount entries, so a click with no movement releases
            // the piece at rest.
            moveSpeedQue.Clear();
            for (int i = 0; i < queueCount; i++)
            {
                moveSpeedQue.Enqueue(Vector3.zero);
            }

            dragingObj = null;
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Loose pieces on layer 11 are tried first; otherwise a 0.3-radius sphere cast against
            // layer 10 is used, whose hit may carry no Rigidbody.
            if (Physics.Raycast(ray, out hit, 100, 1 << 11))
            {
                dragingObj = hit.transform.GetComponent<Rigidbody>();
            }
            else if (Physics.SphereCast(ray, 0.3f, out hit, 100, 1 << 10))
            {
                dragingObj = hit.transform.GetComponent<Rigidbody>();
            }
            // A match needs the current part's name and its first material; a red and a blue copy
            // of one brick share a name, but only the current colour passes.
            if (dragingObj != null && nextMats.Length > 0 && dragingObj.name == legoPartList[partIndex].name && dragingObj.GetComponent<Renderer>().sharedMaterial == nextMats[0])
            {
                var theTempObj = dragingObj.gameObject;
                // The name becomes '<material>,<index>' so MovingPart and FinishMovingPart can
                // read the part index back after partIndex moves on.
                theTempObj.name = theTempObj.GetComponent<Renderer>().sharedMaterial.name + "," + partIndex;
                MovingPart(theTempObj);
                dragingObj = null;//放入拼图中
            }

            if (dragingObj != null)
            {
                lastPoint = null;
                // Mass 100 while held, so collisions with other pieces hardly move it.
                dragingObj.mass = 100;
                MoveDragingObj();
                dragingObj.transform.DOKill();
                // A held piece turns to a fixed pose over 0.6 s.
                dragingObj.DORotate(new Vector3(-90,180,0), 0.6f);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (dragingObj)
            {
                dragingObj.mass = 1;
                // Release velocity is the mean of the three samples: (3,0,0), (6,0,0) and (0,0,0)
                // give (3,0,0).
                dragingObj.velocity = new Vector3(moveSpeedQue.Average(l => l.x), moveSpeedQue.Average(l => l.y), moveSpeedQue.Average(l => l.z));
                moveSpeedQue.Clear();
                dragingObj.transform.DOKill();
                dragingObj.DOKill();
                dragingObj = null;
                lastPoint = null;
            }
        }
    }

    void MoveDragingObj()
    {
        if (!dragingObj)
        {
            return;
        }

        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // The cursor ray must hit layer 10; the piece goes 1 unit back along the ray from the hit,
        // offset so its bounds centre sits there, then only 40% of the way from where it is, so z
        // moving from -5 toward -3 reaches -4.2.
        if (Physics.Raycast(ray, out hit, 100, 1 << 10))
        {
            dragOffset = dragingObj.position - dragingObj.GetComponent<Renderer>().bounds.center;
            Vector3 target = hit.point - ray.direction * 1f + dragOffset;
            target = Vector3.Lerp(target, dragingObj.position, 0.6f);
            // Same box that FixedUpdate keeps loose pieces in.
            target.x = Mathf.Clamp(target.x, -1.3f, 1.3f);
            target.z = Mathf.Clamp(target.z, -7.5f, -2.5f);
            target.y = Mathf.Clamp(target.y, -0.27f, 5);
            if (lastPoint != null)
            {
                // Speed per fixed step is projected on the camera's right and up axes; the up part
                // goes into world Z and Y is dropped.
                moveSpeed = (target - dragingObj.position) / Time.fixedDeltaTime;

                float upSpeed = Vector3.Dot(Camera.main.transform.up, moveSpeed);
                float rightSpeed = Vector3.Dot(Camera.main.transform.right, moveSpeed);
                moveSpeed = new Vector3(rightSpeed, 0f, upSpeed);

                // Enqueue then Dequeue keeps exactly queueCount samples, dropping the oldest.
                moveSpeedQue.Enqueue(moveSpeed);
                moveSpeedQue.Dequeue();
            }

            lastPoint = hit.point;
            dragingObj.position = target;
        }
    }

    void FixedUpdate()
    {
        //在MoveTowards将会有抖动
        if (dragingObj)
        {
            // Zeroing velocity each step stops physics from moving the held piece, whose position
            // MoveDragingObj sets directly.
            dragingObj.velocity = Vector3.zero;
        }
        if (Input.GetMouseButton(0))
        {
            if (dragingObj)
            {
                MoveDragingObj();
            }
        }

        //碰撞空间范围
        for (int i = 0; i < legoSelectPart.childCount; i++)
        {
            Rigidbody rig = legoSelectPart.GetChild(i).GetComponent<Rigidbody>();
            if (rig == null)
            {
                // Pieces flying to the model have lost their Rigidbody and are not clamped.
                continue;
            }
            // The held piece is skipped since MoveDragingObj clamps it already.
            if (rig != dragingObj)
            {
                Vector3 curPos = legoSelectPart.GetChild(i).position;
                curPos.x = Mathf.Clamp(curPos.x, -1.3f, 1.3f);
                curPos.z = Mathf.Clamp(curPos.z, -7.5f, -2.5f);
                curPos.y = Mathf.Clamp(curPos.y, -0.27f, 5);

                // A piece pushed outside the box is put back on its edge and loses its horizontal
                // speed, keeping only the vertical one.
                if (curPos != legoSelectPart.GetChild(i).position)
                {
                    Vector3 deltaVec = curPos - legoSelectPart.GetChild(i).position;
                    legoSelectPart.GetChild(i).position = curPos;

                    Vector3 curSpeed = rig.velocity;
                    curSpeed.x = 0;
                    curSpeed.z = 0;
                    rig.velocity = curSpeed;
                }
            }
        }
    }

    void MovingPart(GameObject target)
    {
        // Removed at once so the piece can be tweened, FixedUpdate stops clamping it, and it can't
        // be picked again.
        DestroyImmediate(target.GetComponent<Rigidbody>());
        DestroyImmediate(target.GetComponent<Collider>());
        string[] newName = target.name.Split(',');

        int thePartIndex = int.Parse(newName[1]);

        // The piece snaps to the model part's rotation.
        target.transform.rotation = legoPartList[thePartIndex].transform.rotation;

        float time = 0.6f * 1;
        // With time 0.6 the landing point is the part's position turned -30 × 0.6 = -18 degrees
        // about the vertical axis through (0,1,0).
        Vector3 target2 = RotatePointAroundPivot(legoPartList[thePartIndex].transform.position, Vector3.up, Vector3.up * -30f * time) ;
        Vector3 rot = legoPartList[thePartIndex].transform.rotation.eulerAngles + new Vector3(0, -30f * time, 0);
        // The model part stays hidden and gets its real materials back until FinishMovingPart
        // shows it.
        legoPartList[thePartIndex].gameObject.SetActive(false);
        legoPartList[thePartIndex].GetComponent<Renderer>().sharedMaterials = nextMats;

        // The piece rises to 0.5 above the landing point in 0.36 s, then drops in 0.24 s with an
        // InBack ease; the joined rotation has zero duration.
        Sequence seq = DOTween.Sequence();
        seq.Join(target.transform.DORotate(rot, 0 * time).SetEase(Ease.Linear));
        seq.Append(target.transform.DOMove(target2 + Vector3.up * 0.5f, time * 0.6f));
        seq.Append(target.transform.DOMove(target2, time * 0.4f).SetDelay(time * 0f).SetEase(Ease.InBack).OnComplete(()=> 
        {
            FinishMovingPart(target);

            // SelfRotate on legoPivot starts with the first landing.
            if (!legoPivot.enabled)
            {
                legoPivot.enabled = true;
            }
        }));


        // The next part is highlighted at once, without waiting for the flight, so another piece
        // can be picked while one is still flying.
        ShowNextPart();
    }

    void FinishMovingPart(GameObject target)
    {

        string[] newName = target.name.Split(',');
        // The index comes from the name set in Update, not from partIndex, which may have moved
        // on.
        int thePartIndex = int.Parse(newName[1]);
        DestroyImmediate(target);
        legoPartList[thePartIndex].SetActive(true);
        // Only the last index ends the level: with 10 parts, index 9.
        if (thePartIndex >= legoPartList.Count - 1)
        {
            LevelFinish();
        }
        
    }


    //绕支点旋转
    public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot; // get point direction relative to pivot
        dir = Quaternion.Euler(angles) * dir; // rotate it
        point = dir + pivot; // calculate rotated point
        return point; // return it
    }

    // 从矩阵提取旋转信息
    Quaternion getRotationFromMatrix(Matrix4x4 m)
    {
        // Rows 2 and 1 of the matrix serve as forward and up.
        return Quaternion.LookRotation(m.GetRow(2), m.GetRow(1));
    }
    // 从矩阵提取第三列中的位置信息
    Vector3 getPositionFromMatrix(Matrix4x4 m)
    {
        return m.GetColumn(3);
    }


    public void ShowTint()
    {
        // Nothing to hint when the current part has no materials or every part is placed.
        if (nextMats.Length == 0 || partIndex >= legoPartList.Count)
        {
            return;
        }
        Renderer[] renders = legoSelectPart.GetComponentsInChildren<Renderer>();
        foreach (var render in renders)
        {
            // Only the first loose piece matching name and colour pulses between scale 100 and 150
            // every 0.3 s, looping until ShowNextPart or another tint stops it.
            if (render.name == legoPartList[partIndex].name && render.sharedMaterial == nextMats[0])
            {
                render.transform.DOKill();
                render.transform.localScale = Vector3.one * 100;
                render.transform.DOScale(150, 0.3f).SetLoops(-1, LoopType.Yoyo);
                break;
            }
        }
    }
}
