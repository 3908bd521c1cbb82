/*
 * Scales the board so that the bounding box of the board cards' local positions fits the camera
 * view minus an edge margin, up to MaxScale. Resize either runs at once or queues one pass at the
 * end of the frame, so repeated requests within one frame collapse into a single pass.
 * ProcessResize collects the card bounds from the game logic and hands them to the four-argument
 * Resize, which computes one uniform factor and stores it in FittingScale. Screen size changes
 * resize immediately, while the offset and MaxScale setters queue a pass.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Util;

public class BoardScaler : MonoBehaviour
{
    /// <summary>
    /// Distance subtracts ScreenEdgeOffset, in world units, from the camera size; Percentage
    /// shrinks the camera size by ScreenEdgePercentualOffset percent.
    /// </summary>
    public enum FittingType
    {
        Distance,
        Percentage
    }
    
    public FittingType Mode;
    /// <summary>
    /// True while an end-of-frame pass is pending, so further deferred requests in that frame are
    /// ignored.
    /// </summary>
    private bool ResizeQueued;

    public Vector2 ScreenEdgeOffset
    {
        get { return _ScreenEdgeOffset; }
        set
        {
            // Negative components are raised to zero, and only the offset used by the current Mode
            // triggers a resize.
            if (!_ScreenEdgeOffset.Equals(value))
            {
                value.x = Mathf.Max(value.x, 0f);
                value.y = Mathf.Max(value.y, 0f);
                _ScreenEdgeOffset = value;
                if (Mode == FittingType.Distance)
                {
                    Resize();
                }
            }
        }
    }

    [SerializeField]
    private Vector2 _ScreenEdgeOffset = Vector2.one;

    public Vector2 ScreenEdgePercentualOffset
    {
        get { return _ScreenEdgePercentualOffset; }
        set
        {
            if (!_ScreenEdgePercentualOffset.Equals(value))
            {
                // The cap of 99 keeps at least one percent of the camera size, so the ratios below
                // never divide by zero.
                value.x = Mathf.Clamp(value.x, 0f, 99f);
                value.y = Mathf.Clamp(value.y, 0f, 99f);
                _ScreenEdgePercentualOffset = value;
                if (Mode == FittingType.Percentage)
                {
                    Resize();
                }
            }
        }
    }

    [SerializeField]
    private Vector2 _ScreenEdgePercentualOffset = Vector2.one;

    /// <summary>
    /// When the layout already spans at least this fraction of the available width and height, the
    /// board is left as it is.
    /// </summary>
    [Header("Min non-rescalable ratio ScreenSize/BoardSize")]
    public Vector2 MinRatio = new Vector2(0.5f, 0.5f);

    public Vector2 MaxScale
    {
        get { return _MaxScale; }
        set
        {
            // Here the clamping happens before the change check, and any change resizes whatever
            // the Mode is.
            value.x = Mathf.Max(value.x, 0f);
            value.y = Mathf.Max(value.y, 0f);
            if (!_MaxScale.Equals(value))
            {
                _MaxScale = value;
                Resize();
            }
        }
    }

    [SerializeField] private Vector2 _MaxScale = new Vector2(1.6f, 1.6f);

    /// <summary>
    /// Holds the last factor applied; it stays 1 until a pass scales the board, and it keeps its
    /// value when a pass returns early.
    /// </summary>
    private float _FittingScale = 1f;

    public float FittingScale
    {
        get { return _FittingScale; }
        private set { _FittingScale = value; }
    }

    public Vector2 DefaultScale = Vector2.one;

    private void Awake()
    {
        // Without a screen manager the board never hears of screen size changes and resizes only
        // when asked.
        if (GuiBase.screenManager != null)
        {
            GuiBase.screenManager.onScreenSizeChanged += ScreenResizeHandler;
        }
    }

    internal float GetFittingScale()
    {
        // Queues a deferred resize and returns the scale of the last resize.
        Resize();
        return FittingScale;
    }

    private void ScreenResizeHandler()
    {
        // Passes true so the board is refitted in the same frame as the size change.
        Resize(true);
    }

    public void Resize(bool now = false)
    {
        if (now)
        {
            ProcessResize();
        }
        else if (!ResizeQueued)
        {
            StartCoroutine(QueueResize());
            // The coroutine yields before it calls ProcessResize, so the flag set here cannot be
            // cleared before the pass runs.
            ResizeQueued = true;
        }
    }

    private IEnumerator QueueResize()
    {
        yield return new WaitForEndOfFrame();
        ProcessResize();
        ResizeQueued = false;
    }

    private void OnEnable()
    {
        // Deactivation stops a queued resize, and an inactive object starts none, so the flag is
        // cleared to let the next Resize queue again.
        ResizeQueued = false;
    }

    private void ProcessResize()
    {
        // Checked again because disabling the component does not stop an already queued coroutine.
        if (!enabled)
        {
            return; // isn't resizable
        }

        if (The.level == null)
        {
            Debug.LogWarning("Nothing to resize - level is null");
            return;
        }

        if (The.gameLogic.boardCards == null || The.gameLogic.boardCards.Count == 0)
        {
            Debug.LogWarning("Nothing to resize - no boardCards");
            return;
        }

        // These start values act as infinities, so the first card sets every bound.
        float minx = 999999;
        float miny = 999999;
        float maxx = -999999;
        float maxy = -999999;

        foreach (var c in The.gameLogic.boardCards)
        {
            Vector3 v = c.transform.localPosition;
            if (minx > v.x)
            {
                minx = v.x;
            }

            if (miny > v.y)
            {
                miny = v.y;
            }

            if (maxx < v.x)
            {
                maxx = v.x;
            }

            if (maxy < v.y)
            {
                maxy = v.y;
            }
        }
        
        Resize(minx, miny, maxx, maxy);
    }

    public void Resize(float minX, float minY, float maxX, float maxY)
    {
        if (!enabled)
        {
            return; // isn't resizable
        }

        // In the wide layout the board keeps its current scale and FittingScale is not updated.
        if (ScreenSizeListener.IsWide())
        {
            return; // wide layout doesn't resize board
        }
        
        if (The.level == null)
        {
            Debug.LogWarning("Nothing to resize - level is null");
            return;
        }

        if (The.gameLogic.boardCards == null || The.gameLogic.boardCards.Count == 0)
        {
            Debug.LogWarning("Nothing to resize - no boardCards");
            return;
        }

        float cardLayoutHeight = maxY - minY;
        float cardLayoutWidth = maxX - minX;
        // A single card, or cards stacked at one point, give near-zero extents on both axes, so no
        // scale is derived from them.
        if (cardLayoutWidth <= 0.005f && cardLayoutHeight <= 0.005f)
        {
            return; // just hide/show - avoid resize behaviour
        }

        float cameraHeight = UIUtils.GetCameraHeight();
        float cameraWidth = cameraHeight * Camera.main.aspect;

        switch (Mode)
        {
            case FittingType.Distance:

                cameraWidth -= ScreenEdgeOffset.x;
                // The margin can exceed the camera size; the floor keeps the divisor positive.
                cameraWidth = Mathf.Max(cameraWidth, 0.0005f);
                cameraHeight -= ScreenEdgeOffset.y;
                cameraHeight = Mathf.Max(cameraHeight, 0.0005f);
                break;

            case FittingType.Percentage:
                cameraWidth *= (1f - ScreenEdgePercentualOffset.x/100f); 
                cameraHeight *= (1f - ScreenEdgePercentualOffset.y/100f);
                break;
        }

        // Example: a layout 6 wide and 4 high in a 10 by 8 area gives ratios 0.6 and 0.5, so with
        // MinRatio 0.5 nothing is scaled. At 4 by 3 the ratios are 0.4 and 0.375, so k = min(2.5,
        // 2.67) = 2.5, which the default MaxScale then caps at 1.6.
        float xRatio = cardLayoutWidth / cameraWidth;
        float yRatio = cardLayoutHeight / cameraHeight;

        if (xRatio >= MinRatio.x && yRatio >= MinRatio.y)
        {
            return; // don't need to scale
        }

        // The smaller inverse ratio fits the tighter axis. If only one ratio falls below MinRatio,
        // k can still come out below 1 and shrink the board. A zero extent on one axis gives an
        // infinite inverse, so the other axis decides.
        var k = Math.Min(1/xRatio, 1/yRatio);

        // Each axis cap is applied in turn, so the smaller MaxScale component wins.
        if (k > MaxScale.x)
        {
            k = MaxScale.x;
        }

        if (k > MaxScale.y)
        {
            k = MaxScale.y;
        }

        // Z stays 1, so the factor changes only the board's planar size, equally in X and Y.
        var scale = new Vector3(k, k, 1f);
        
        transform.localScale = scale;
        FittingScale = k;
    }
}
