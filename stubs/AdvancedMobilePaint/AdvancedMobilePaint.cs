// Small working replacement of the outside painting package: paints a brush colour or a pattern into an RGBA32 buffer.
using System;
using UnityEngine;

namespace AdvancedMobilePaint
{
    public enum VectorBrush { Circle }

    public enum DrawMode { Default, Pattern }

    public enum BrushProperties { Default, Pattern }

    public class AdvancedMobilePaint : MonoBehaviour
    {
        public bool drawEnabled;
        public DrawMode drawMode;
        public BrushProperties brushMode;
        public Transform raySource;
        public bool useAlternativeRay;
        public bool useLockArea;
        public bool useThreshold;
        public bool overrideSprite;
        public int drawsToOverride;
        public byte[] pixels;
        public bool[] vectorBrushOptions = new bool[4];
        public Vector2 areaLockMaskSize;

        Texture2D drawingTexture;
        Texture2D pattern;
        Texture2D mask;
        byte[] patternData;
        byte[] maskData;
        int brushSize;
        Color paintColor;

        public void SetDrawingTexture(Texture2D texture)
        {
            drawingTexture = texture;
            pixels = texture.GetRawTextureData();
        }

        public void SetDrawingMask(Texture2D maskTexture)
        {
            mask = maskTexture;
            maskData = maskTexture == null ? null : maskTexture.GetRawTextureData();
        }

        public void CreateAreaLockMask(int x, int y) { areaLockMaskSize = new Vector2(x, y); }

        public void SetVectorBrush(VectorBrush brush, int size, Color color, Texture2D patternTexture, bool option1, bool option2, bool option3, bool option4)
        {
            brushSize = size;
            paintColor = color;
            pattern = patternTexture;
            patternData = patternTexture == null ? null : patternTexture.GetRawTextureData();
            vectorBrushOptions = new[] { option1, option2, option3, option4 };
        }

        // How many pixels differ from the texture last given to SetDrawingTexture.
        public int CountPaintedPixels()
        {
            if (pixels == null)
                return 0;
            byte[] original = drawingTexture.GetRawTextureData();
            int count = 0;
            for (int i = 0; i < pixels.Length; i += 4)
                if (pixels[i] != original[i] || pixels[i + 1] != original[i + 1] || pixels[i + 2] != original[i + 2] || pixels[i + 3] != original[i + 3])
                    count++;
            return count;
        }

        void Update()
        {
            if (!drawEnabled || pixels == null || !Input.GetMouseButton(0))
                return;
            Collider collider = GetComponent<Collider>();
            if (collider == null || !collider.enabled)
                return;
            Vector3 point = useAlternativeRay && raySource != null ? raySource.position : Input.mousePosition;
            Vector3[] corners = new Vector3[4];
            GetComponent<RectTransform>().GetWorldCorners(corners);
            float u = (point.x - corners[0].x) / (corners[3].x - corners[0].x);
            float v = (point.y - corners[0].y) / (corners[1].y - corners[0].y);
            if (u < 0 || u >= 1 || v < 0 || v >= 1)
                return;
            int width = drawingTexture.width, height = drawingTexture.height;
            int cx = (int)(u * width), cy = (int)(v * height), radius = Math.Max(1, brushSize / 2);
            for (int y = Math.Max(0, cy - radius); y <= Math.Min(height - 1, cy + radius); y++)
                for (int x = Math.Max(0, cx - radius); x <= Math.Min(width - 1, cx + radius); x++)
                {
                    if ((x - cx) * (x - cx) + (y - cy) * (y - cy) > radius * radius)
                        continue;
                    if (maskData != null && maskData[Sample(mask, x, y, width, height) + 3] == 0)
                        continue;
                    int at = (y * width + x) * 4;
                    if (drawMode == DrawMode.Pattern && patternData != null)
                    {
                        Array.Copy(patternData, Sample(pattern, x, y, width, height), pixels, at, 4);
                        continue;
                    }
                    pixels[at] = (byte)(paintColor.r * 255);
                    pixels[at + 1] = (byte)(paintColor.g * 255);
                    pixels[at + 2] = (byte)(paintColor.b * 255);
                    pixels[at + 3] = (byte)(paintColor.a * 255);
                }
        }

        static int Sample(Texture2D texture, int x, int y, int width, int height)
        {
            return ((y * texture.height / height) * texture.width + x * texture.width / width) * 4;
        }
    }
}
