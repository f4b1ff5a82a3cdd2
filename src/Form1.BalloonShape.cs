/*
 * Builds a balloon envelope as one winding-filled path of three stacked ellipses, each sized as a
 * fraction of the height and centred on center.X, each overlapping the next so the outline has no
 * gap.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CreateMaterial
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        // 気球の形状作成
        public static class BalloonShape
        {
            // 気球の球皮（横幅 0.7 × 高さ、縦は高さいっぱい、中心は center）を楕円３つで作る
            public static GraphicsPath CreateBalloon3Ellipses(PointF center, float height)
            {
                // 重なった部分も一つの形として塗りつぶす
                GraphicsPath path = new GraphicsPath(FillMode.Winding);

                // Worked example: center (100,100) and height 40 give top 80; the ellipses span x
                // 86–114 from y 80 to 110, x 90–110 from y 96 to 116, and x 94–106 from y 112 to
                // 120.
                float top = center.Y - (height / 2);
                // 上部の丸み（一番太い部分：幅 0.7 × 高さ）
                float w1 = height * 0.7f;
                float h1 = height * 0.75f;
                path.AddEllipse(center.X - (w1 / 2), top, w1, h1);
                // 中部（下へすぼまる）
                float w2 = height * 0.5f;
                float h2 = height * 0.5f;
                path.AddEllipse(center.X - (w2 / 2), top + (height * 0.4f), w2, h2);
                // 下部（底は center.Y + 高さ/2 で、バンドの上端 0.45 × 高さ に重なる）
                float w3 = height * 0.3f;
                float h3 = height * 0.2f;
                path.AddEllipse(center.X - (w3 / 2), top + (height * 0.8f), w3, h3);

                return path;
            }
        }
    }
}
