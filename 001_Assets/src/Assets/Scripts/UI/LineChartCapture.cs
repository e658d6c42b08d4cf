/*
 * Renders the line chart at a resolution larger than the screen. It moves the chart under a fixed
 * camera, renders one canvas-sized tile at a time and stitches the tiles into one image saved as a
 * PNG. A TakeShot call only records the request and caches the chart and canvas rect transforms.
 * The whole capture then runs in the next LateUpdate, within that single frame. After the file is
 * written, control goes back to the chart's manager.
 */
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;

public class LineChartCapture : MonoBehaviour
{
    /// <summary>
    /// Caméra qui rend les tuiles de la capture
    /// </summary>
    public Camera CamTileRenderer;

    /// <summary>
    /// Capture le line chart du LineChartManager à la taille donnée
    /// </summary>
    public void TakeShot(Vector2 size)
    {
        MyCam = CamTileRenderer;
        ResWidth = (int)size.x;
        ResHeight = (int)size.y;
        TakeShot(LineChartManager.Instance);
    }

   
    public int ResWidth { get; set; }
     public int ResHeight { get; set; }

    private bool takeHiResShot = false;
    /// <summary>
    /// Builds a path under the project data folder, named by size and by the current time to the
    /// second. Two captures of the same size in the same second get the same name, and the later
    /// write replaces the earlier file.
    /// </summary>
    public static string ScreenShotName(int width, int height) {
        return string.Format("{0}/screenshots/screen_{1}x{2}_{3}.png",
                    Application.dataPath,
                    width, height,
                    System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    /// <summary>
    /// Pixel offsets for the chart's starting position: LeftMargin shifts it right, and UpperMargin
    /// is its initial anchored y.
    /// </summary>
    public int UpperMargin = 200;
    public int LeftMargin = 50;

    Camera MyCam;
    /// <summary>
    /// Uses the Camera on this object and a full-screen resolution until TakeShot with a size
    /// replaces them.
    /// </summary>
    public void Awake()
    {
        MyCam = this.GetComponent<Camera>();

        ResWidth = Screen.width;
        ResHeight = Screen.height;
    }

    LineChartManager _manager;

    RectTransform _canvasRectTransform;
    RectTransform _managerRectTransform;
    public void TakeShot(LineChartManager manager)
    {
        // The capture is deferred: LateUpdate checks this flag, so the rect transforms below must
        // be set before that frame runs.
        takeHiResShot = true;
        _manager = manager;

        _canvasRectTransform = _manager.scaler.gameObject.GetComponent<RectTransform>();
        _managerRectTransform = _manager.gameObject.GetComponent<RectTransform>();
    }

    void LateUpdate()
    {
        if (takeHiResShot)
        {
            int oldX = 0;
            int oldY = 0;
            Texture2D screenShot = new Texture2D((int)_canvasRectTransform.rect.width, (int)_canvasRectTransform.rect.height);
            // Output image at the requested resolution; tiles are copied into it and anything past
            // its bounds is clipped.
            Texture2D updatedScreenShot = new Texture2D(this.ResWidth, this.ResHeight);

            int width = screenShot.width;
            int height = screenShot.height;

            RenderTexture rt = new RenderTexture((int)_canvasRectTransform.rect.width, (int)_canvasRectTransform.rect.height, 32, RenderTextureFormat.ARGB32);
            rt.useMipMap = false;
            rt.filterMode = FilterMode.Trilinear;
            rt.depth = 24;
            rt.antiAliasing = 4;
            rt.anisoLevel = 4;

            // Starting x for the first tile. Example: a chart 3000 wide, a canvas 1000 wide and
            // LeftMargin 50 give 1500 - 500 + 50 = 1050.
            int x = (int)((_managerRectTransform.rect.width / 2) - (_canvasRectTransform.rect.width / 2) + LeftMargin);
            int y = UpperMargin;
            _managerRectTransform.anchoredPosition = new Vector2(x, y);

            // Tiles needed per axis, rounded up. Example: ResWidth 2500 over a 1000-wide canvas
            // gives ceil(2.5) = 3, and the loops below run from 0 to that count inclusive.
            int nbXscreens = (int)Mathf.Ceil((float)ResWidth / _canvasRectTransform.rect.width);
            int nbYscreens = (int)Mathf.Ceil((float)ResHeight / _canvasRectTransform.rect.height);
            bool ColCompleted = false;

            int NewX;
            int NewY;

            for (int i = 0; i <= nbYscreens; i++)
            {
                for (int j = 0; j <= nbXscreens; j++)
                {
                    // Each column shifts the chart left by one canvas width and each row raises it
                    // by one canvas height, bringing the next part of the chart under the camera.
                    NewX = x - (int)(j * _canvasRectTransform.rect.width);
                    NewY = (int)(i * _canvasRectTransform.rect.height) + y;
                    _managerRectTransform.anchoredPosition = new Vector2(NewX, NewY);

                    MyCam.enabled = false;
                    MyCam.enabled = true;

                    Destroy(rt);
                    rt = new RenderTexture((int)_canvasRectTransform.rect.width, (int)_canvasRectTransform.rect.height, 32, RenderTextureFormat.ARGB32);
                    ColCompleted = false;

                    MyCam.targetTexture = rt;
                    MyCam.Render();
                    Destroy(screenShot);
                    screenShot = GetRTPixels(rt);
                    oldX = j * screenShot.width;
                    oldY = i * screenShot.height;
                    Debug.Log("FPos X = " + oldX + " - Y = " + oldY);
                    // Clips the last column. Example: with ResWidth 2500 and tiles 1000 wide, j =
                    // 2 gives oldX 2000 and width 500. j = 3 gives oldX 3000 and width -500, so
                    // that tile is skipped.
                    if (oldX + screenShot.width > ResWidth)
                    {
                        width = updatedScreenShot.width - oldX;
                        ColCompleted = width <= 0;
                    }
                    else
                    {
                        width = screenShot.width;
                    }
                     
                    // Rows are clipped the same way; a tile is copied only when both its width and
                    // height are positive.
                    if (Mathf.Abs(oldY) + screenShot.height > ResHeight)
                    {
                        height = updatedScreenShot.height - Mathf.Abs(oldY);
                        ColCompleted = ColCompleted || height <= 0;
                    }
                    else
                    {
                        height = screenShot.height;
                    }

                    if (!ColCompleted)
                    {
                        var Colmap = screenShot.GetPixels(0, 0, width, height);
                        // Texture coordinates start at the bottom-left, so row i lands i tile
                        // heights above the bottom of the output.
                        updatedScreenShot.SetPixels(oldX, oldY, width, height, Colmap);
                    }
                }
            }


            byte[] bytes = updatedScreenShot.EncodeToPNG();
            string fileName = ScreenShotName(ResWidth, ResHeight);
            // Creates the screenshots folder if it is missing, so the write can succeed.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllBytes(fileName, bytes);

            // Detaches the camera before its target is destroyed. Clearing the flag afterwards
            // makes the capture run once per request.
            MyCam.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            Destroy(screenShot);
            Destroy(updatedScreenShot);
            takeHiResShot = false;

            // At this point the chart's anchored position is still at the last tile's offset.
            _manager.RestaureCanvas();
        }
    }

    /// <summary>
    /// Copies a render target into a new RGB24 texture without mip maps, so alpha is dropped. The
    /// caller owns the returned texture and must destroy it, as LateUpdate does.
    /// </summary>
    public Texture2D GetRTPixels(RenderTexture rt)
    {
        // Remember currently active render texture
        RenderTexture currentActiveRT = RenderTexture.active;

        // Set the supplied RenderTexture as the active one
        RenderTexture.active = rt;

        // Create a new Texture2D and read the RenderTexture image into it
        Texture2D tex = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0, false);

        // Restore previously active render texture
        RenderTexture.active = currentActiveRT;
        return tex;
    }
}
