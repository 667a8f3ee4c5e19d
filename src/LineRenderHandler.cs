/*
 * Draws a freehand line from the cursor and can cut holes in it. Initialized sets the material and
 * takes a sorting order from a shared counter, then the coroutine records points until
 * StopSpawnLine. ReselectorsGradients removes the vertices near a point, turns each remaining run
 * into a new line, and destroys this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineRenderHandler : MonoBehaviour
{
    public bool isInitialized;
    public Material enterMaterialLine;
    public bool isStarted;
    public LineRenderer lr;
    bool isDestroyed = false;
    public float stepWaitForNewRepeat = 1;
    public List<Vector2> poinsOfLine = new List<Vector2>();
    public Camera getCamera
    {
        get
        {
            return liquidHandler.Instance.lCam;
        }
    }
    /// <summary>
    /// Pass false when cloning pieces. The clone still advances sortingNumeric, but it records
    /// nothing, and its caller sets its order.
    /// </summary>
    public void Initialized(Material lineMateriual, bool needStartCoro = true)
    {
        lr = GetComponent<LineRenderer>();

        lr.material = lineMateriual;

        if (needStartCoro)
        {
            GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = GameController.Instance.sortingNumeric;
        }
        GameController.Instance.sortingNumeric += 1;
        isInitialized = true;
        if (needStartCoro)
        {
            StartCoroutine(coroRepeater());
        }
    }
    /// <summary>
    /// With stepWaitForNewRepeat 1, the loop yields once and the final yield adds another wait, so
    /// a point is added every two frames.
    /// </summary>
    IEnumerator coroRepeater()
    {
        isStarted = true;
        while (true)
        {
            var mousePos = getCamera.ScreenToWorldPoint(Input.mousePosition);

            // Putting the point at the line's own depth keeps every point in one plane.
            mousePos.z = transform.position.z;

            poinsOfLine.Add(mousePos);


            // Only the newly added last vertex is written, and earlier vertices keep their
            // positions.
            lr.SetVertexCount(poinsOfLine.Count);
            lr.SetPosition(poinsOfLine.Count - 1, poinsOfLine[poinsOfLine.Count - 1]);

            for (int i = 0; i < stepWaitForNewRepeat; i++)
            {

                yield return new WaitForEndOfFrame();

            }

            yield return new WaitForEndOfFrame();


        }
    }
    /// <summary>
    /// The hit test is an axis-aligned square of half-width radiusCircle with strict bounds. For
    /// center (0,0) and radius 1, the point (1,0) is kept.
    /// </summary>
    public void ReselectorsGradients(float WorldPointX, float WorldPointY, float radiusCircle)
    {
        if (isDestroyed)
        { return; }
        var points = new Vector3[lr.positionCount];


        lr.GetPositions(points);
        var groups = new List<pointerToGradient>();
        int groupIndex = 0;
        bool anyErased = false;
        for (int i = 0; i < points.Length; i++)
        {
            if (points[i].x > WorldPointX - radiusCircle && points[i].x < WorldPointX + radiusCircle && points[i].y > WorldPointY - radiusCircle && points[i].y < WorldPointY + radiusCircle)
            {
                anyErased = true;
                // The index advances only after a group exists. Kept, erased, erased, kept yields
                // two groups, and leading erased points create no empty group.
                if (groups.Count > groupIndex)
                {
                    groupIndex++;
                }


                continue;
            }
            else
            {
                if (groups.Count == groupIndex)
                {
                    groups.Add(new pointerToGradient());
                }
                groups[groupIndex].points.Add(new Vector2(points[i].x, points[i].y));




            }


        }
        // The line is left untouched when no vertex falls inside the square.
        if (!anyErased || isDestroyed)
            return;

        foreach (var g in groups)
        {
            var newLineCLone = Instantiate(liquidHandler.Instance.lineRenderPrefab, liquidHandler.Instance.WallRect);


            newLineCLone.GetComponent<LineRenderHandler>().Initialized(GetComponent<LineRenderer>().material, false);

            LineRenderer newLineRenderer = newLineCLone.GetComponent<LineRenderer>();
            newLineRenderer.positionCount = g.points.Count; newLineRenderer.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder;
            for (int i = 0; i < g.points.Count; i++)
            {
                // Points passed through Vector2, so every piece has z 0.
                newLineRenderer.SetPosition(i, g.points[i]);
            }



        }
        // Destroy takes effect later, so this flag stops a repeat call from spawning duplicate
        // pieces.
        isDestroyed = true;
        Destroy(gameObject);
    }
    public void StopSpawnLine()
    {
        StopAllCoroutines();
        isStarted = false;
    }
}
/// <summary>
/// Holds one contiguous run of vertices that survived erasing.
/// </summary>
public class pointerToGradient
{
    public List<Vector3> points = new List<Vector3>();
    public int Index;
    public bool needColor;
    public Color newColor;
}
