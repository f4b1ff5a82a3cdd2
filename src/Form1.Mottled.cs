/*
 * Draws a mottled texture bitmap. It fills the background with one colour, then scatters spotCount
 * marks with random position, size and rotation, each in a colour picked from a weighted palette.
 * CreateMottled3Color does the work and reads its shape, angle, outline and size settings from the
 * form's materialData and controls. It passes geometry to path builders such as
 * CreateRotatedEllipse and CreateRotateDelta, which return GraphicsPath objects that the caller
 * fills, strokes and disposes. Most shapes move their centre inward against editSize by per-shape
 * margins before drawing. When materialData.angleAreaCheck is set, every spot overwrites the
 * shared materialData.angle field.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

namespace CreateMaterial
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Builds an ellipse centred on (x, y) with full width w and full height h, then rotates it
        /// by angle degrees about that centre. For x=50, y=40, w=20, h=10 the unrotated bounds are
        /// (40, 35, 20, 10). The caller owns the returned path and disposes it after filling or
        /// stroking.
        /// </summary>
        public static GraphicsPath CreateRotatedEllipse(float x, float y, float w, float h, float angle)
        {
            GraphicsPath path = new GraphicsPath();

            // 楕円の左上角座標を計算
            float left = x - w / 2;
            float top = y - h / 2;
            path.AddEllipse(left, top, w, h);

            // angle度を回転させる変換行列
            using (var transform = new System.Drawing.Drawing2D.Matrix())
            {
                // RotateAt pivots on the centre, so the ellipse turns in place rather than
                // swinging around the bitmap origin. Because the y axis points down, positive
                // angles turn clockwise on screen.
                transform.RotateAt(angle, new PointF(x, y));
                path.Transform(transform);
            }


            return path;
        }

        /// <summary>
        /// Returns a new width×height bitmap that the caller owns. minRadius and maxRadius bound
        /// the random spot size inclusively, and that size is used as a diameter. maxRadius must be
        /// at least minRadius - 1, or Random.Next throws. A spotCount of zero or less yields only
        /// the background.
        /// </summary>
        private Bitmap CreateMottled3Color(int width, int height, Color baseColor, 
                                       Color color1, Color color2, Color color3, 
                                       int spotCount, int minRadius, int maxRadius)
        {
            // A Bitmap created this way starts fully transparent, so the background fill below
            // decides the base pixels. A baseColor with partial alpha leaves them partly
            // transparent.
            Bitmap bmp = new Bitmap(width, height);
            bmp.SetResolution(96, 96);

            // Scratch sizes that each shape case reassigns before use.
            float radiusX;
            float radiusY;

            using (Graphics g = Graphics.FromImage(bmp))
            {
                // HighQuality turns on anti-aliasing, so shape edges blend into the background.
                g.SmoothingMode = SmoothingMode.HighQuality;
                // 背景を塗りつぶす
                using (SolidBrush bgBrush = new SolidBrush(baseColor))
                {
                    g.FillRectangle(bgBrush, 0, 0, width, height);
                }

                // One generator per call. Every position, size, angle and colour pick below draws
                // from it in sequence.
                Random rand = new Random();
                // Default palette, kept when selectSet matches no case below. It gives each colour
                // a one-in-three chance.
                Color[] colorArray = { color1, color2, color3 };

                // 差分色の作成方法を指定された形式に従って変更
                switch (selectSet)
                {
                    // selectSet is a three-digit code. Its digits say how many copies of color1,
                    // color2 and color3 go into the palette, and a uniform pick from the array
                    // then weights each colour by its count. For 213 the array holds color1 twice,
                    // color2 once and color3 three times, so the odds are 2/6, 1/6 and 3/6.
                    case 111:
                        colorArray = new Color[] { color1, color2, color3 };
                        break;
                    case 112:
                        colorArray = new Color[] { color1, color2, color3, color3 };
                        break;
                    case 113:
                        colorArray = new Color[] { color1, color2, color3, color3, color3 };
                        break;
                    case 121:
                        colorArray = new Color[] { color1, color2, color2, color3 };
                        break;
                    case 122:
                        colorArray = new Color[] { color1, color2, color2, color3, color3 };
                        break;
                    case 123:
                        colorArray = new Color[] { color1, color2, color2, color3, color3, color3 };
                        break;
                    case 131:
                        colorArray = new Color[] { color1, color2, color2, color2, color3 };
                        break;
                    case 132:
                        colorArray = new Color[] { color1, color2, color2, color2, color3, color3 };
                        break;
                    case 133:
                        colorArray = new Color[] { color1, color2, color2, color2, color3, color3, color3 };
                        break;
                    case 211:
                        colorArray = new Color[] { color1, color1, color2, color3 };
                        break;
                    case 212:
                        colorArray = new Color[] { color1, color1, color2, color3, color3 };
                        break;
                    case 213:
                        colorArray = new Color[] { color1, color1, color2, color3, color3, color3 };
                        break;
                    case 221:
                        colorArray = new Color[] { color1, color1, color2, color2, color3 };
                        break;
                    case 222:
                        colorArray = new Color[] { color1, color1, color2, color2, color3, color3 };
                        break;
                    case 223:
                        colorArray = new Color[] { color1, color1, color2, color2, color3, color3, color3 };
                        break;
                    case 231:
                        colorArray = new Color[] { color1, color1, color2, color2, color2, color3 };
                        break;
                    case 232:
                        colorArray = new Color[] { color1, color1, color2, color2, color2, color3, color3 };
                        break;
                    case 233:
                        colorArray = new Color[] { color1, color1, color2, color2, color2, color3, color3, color3 };
                        break;
                    case 311:
                        colorArray = new Color[] { color1, color1, color1, color2, color3 };
                        break;
                    case 312:
                        colorArray = new Color[] { color1, color1, color1, color2, color3, color3 };
                        break;
                    case 313:
                        colorArray = new Color[] { color1, color1, color1, color2, color3, color3, color3 };
                        break;
                    case 321:
                        colorArray = new Color[] { color1, color1, color1, color2, color2, color3 };
                        break;
                    case 322:
                        colorArray = new Color[] { color1, color1, color1, color2, color2, color3, color3 };
                        break;
                    case 323:
                        colorArray = new Color[] { color1, color1, color1, color2, color2, color3, color3, color3 };
                        break;
                    case 331:
                        colorArray = new Color[] { color1, color1, color1, color2, color2, color2, color3 };
                        break;
                    case 332:
                        colorArray = new Color[] { color1, color1, color1, color2, color2, color2, color3, color3 };
                        break;
                    case 333:
                        colorArray = new Color[] { color1, color1, color1, color2, color2, color2, color3, color3, color3 };
                        break;
                }


                // Each pass draws one spot. Its pens and brush are created afresh and disposed at
                // the end of the loop body.
                for (int i = 0; i < spotCount; i++)
                {
                    // ランダムな位置、サイズ、色を設定

                    float x = rand.Next(width);
                    float y = rand.Next(height);
                    // The upper bound of Next is exclusive, hence the +1 so that maxRadius itself
                    // can occur.
                    float diameter = rand.Next(minRadius, maxRadius + 1);
                    // Yields 0 to limitAngle - 1. A limitAngle of 0 always gives 0.
                    int angle = rand.Next(0, materialData.limitAngle);
                    // With angleAreaCheck set, the draw is folded into a range around 0 degrees
                    // and stored in materialData.angle, which every rotated shape below reads.
                    // With limitAngle 90, half is 45: a draw of 10 becomes 350 and a draw of 60
                    // becomes 15, so results cover 316–360 and 0–44. Without the flag the random
                    // draw is dropped, and shapes use whatever materialData.angle already holds.
                    if (materialData.angleAreaCheck)
                    {
                        int half = (materialData.limitAngle / 2);
                        if (angle < half) angle = 360 - angle;
                        else angle -= half;
                        materialData.angle = angle;

                    }

                    // Uniform pick over the weighted palette. Duplicate entries in colorArray are
                    // what raise a colour's odds.
                    Color spotColor = colorArray[rand.Next(colorArray.Length)];

                    // Spot-coloured stroke used by the outline-only variants, shapes 3, 4, 6, 9
                    // and 12. Its width is outLineSize.
                    Pen pen = new Pen(spotColor, materialData.outLineSize);

                    Color lineColor = Color.FromArgb(materialData.lineColor_R, materialData.lineColor_G, materialData.lineColor_B);
                    Pen lineColorPen = new Pen(lineColor, materialData.lineSize);

                    Color outLineColor = Color.FromArgb(materialData.outLineColor_R, materialData.outLineColor_G, materialData.outLineColor_B);
                    // Stroke for the optional outline around filled shapes. Its colour and width
                    // come from materialData.
                    Pen outlineColorPen = new Pen(outLineColor, materialData.outLineSize);

                    // Default fill. Some cases replace it with a gradient or a new brush, and the
                    // Dispose at the end of the loop releases whichever object brush holds last.
                    Brush brush = new SolidBrush(spotColor);

                    // shapeType chooses the mark. Values outside 0–18 draw nothing, but they still
                    // consume random numbers for position, size, angle and colour.
                    switch (materialData.shapeType)
                    {
                        // Shape 0 is an ellipse stretched by dotLength along its own x axis:
                        // diameter 20 with dotLength 10 gives 30×20. No clamping happens here, so
                        // the spot can extend past the bitmap, where GDI+ clips it.
                        case 0:
                            radiusX = diameter + materialData.dotLength;
                            radiusY = diameter;                            
                            GraphicsPath ellipsePath = CreateRotatedEllipse(x, y, radiusX, radiusY, materialData.angle);
                            g.FillPath(brush, ellipsePath);
                            // Filled shapes 0, 1, 2, 5, 7, 8 and 13 stroke an outline only when
                            // outLineCheckBox is ticked.
                            if (outLineCheckBox.Checked == true)
                            {
                                g.DrawPath(outlineColorPen, ellipsePath);
                            }
                            // 輪郭を描画

                            ellipsePath.Dispose();
                            break;
                        // Shape 1 is an ellipse whose width is diameter × dotRatio, e.g. 20 × 1.5
                        // = 30 wide by 20 tall.
                        case 1:
                            radiusX = diameter * materialData.dotRatio;
                            radiusY = diameter;
                            //画像からはみ出ないように値を調整する処理
                            PointF circleBottom;
                            PointF circleRight;
                            // The extrema are measured for an ellipse at the origin, so only their
                            // magnitudes matter. circleRight.X bounds the horizontal reach and
                            // circleBottom.Y the vertical reach of the rotated shape.
                            FindEllipseExtrema(0, 0, radiusX, radiusY, materialData.angle, out circleBottom, out circleRight);
                            circleRight.X = Math.Abs(circleRight.X);
                            circleBottom.Y = Math.Abs(circleBottom.Y);
                            // Clamps the centre using the rotated extents and a 1-pixel margin.
                            // With circleRight.X 15 and diameter 20, x is raised to at least 15 -
                            // 10 + 1 = 6 and lowered to at most editSize.Width - 6.
                            if (x < (circleRight.X - (diameter / 2) + 1)) x = (circleRight.X - (diameter / 2) + 1);
                            if (y < (circleBottom.Y - (diameter / 2) + 1)) y = (circleBottom.Y - (diameter / 2) + 1);
                            if (x > editSize.Width - circleRight.X + (diameter / 2 - 1)) x = (editSize.Width - circleRight.X + (diameter / 2 - 1));
                            if (y > editSize.Height - circleBottom.Y + (diameter / 2 - 1)) y = (editSize.Height - circleBottom.Y + (diameter / 2 - 1));

                            GraphicsPath ellipsePath2 = CreateRotatedEllipse(x, y, radiusX, radiusY, materialData.angle);
                            g.FillPath(brush, ellipsePath2);
                            if (outLineCheckBox.Checked == true)
                            {
                                g.DrawPath(outlineColorPen, ellipsePath2);
                            }
                            // 輪郭を描画

                            ellipsePath2.Dispose();
                            break;
                        // Shape 2 uses the same ellipse and clamping as shape 1, with a 2-pixel
                        // lower margin, and fills with a diagonal gradient.
                        case 2:
                            radiusX = diameter * materialData.dotRatio;
                            radiusY = diameter;
                            //画像からはみ出ないように値を調整する処理
                            PointF sphereBottom;
                            PointF sphereRight;
                            FindEllipseExtrema(0, 0, radiusX, radiusY, materialData.angle, out sphereBottom, out sphereRight);
                            sphereRight.X = Math.Abs(sphereRight.X);
                            sphereBottom.Y = Math.Abs(sphereBottom.Y);
                            if (x < (sphereRight.X - (diameter / 2) + 2)) x = (sphereRight.X - (diameter / 2) + 2);
                            if (y < (sphereBottom.Y - (diameter / 2) + 2)) y = (sphereBottom.Y - (diameter / 2) + 2);
                            if (x > editSize.Width - sphereRight.X + (diameter / 2 - 1)) x = (editSize.Width - sphereRight.X + (diameter / 2 - 1));
                            if (y > editSize.Height - sphereBottom.Y + (diameter / 2 - 1)) y = (editSize.Height - sphereBottom.Y + (diameter / 2 - 1));
                            //グラディエーションブラシ作成
                            RectangleF gradientRect = new RectangleF(x - (radiusX / 2), y - (radiusY / 2), radiusX, radiusY);
                            // The solid brush is disposed before brush is replaced, so only the
                            // gradient is left for the Dispose at the end of the loop.
                            brush.Dispose();
                            // The gradient box is the ellipse's unrotated bounding rectangle.
                            // spotColor starts at its top-left corner and fades to DimGray at its
                            // bottom-right, whatever rotation is applied to the path.
                            brush = new LinearGradientBrush(gradientRect, spotColor, Color.DimGray, LinearGradientMode.ForwardDiagonal);
                            GraphicsPath ellipsePath3 = CreateRotatedEllipse(x, y, radiusX, radiusY, materialData.angle);
                            g.FillPath(brush, ellipsePath3);
                            if (outLineCheckBox.Checked == true)
                            {
                                g.DrawPath(outlineColorPen, ellipsePath3);
                            }

                            // 輪郭を描画

                            ellipsePath3.Dispose();
                            break;
                        // Shape 3 is an outline-only ellipse. dotRatio is applied twice, so the
                        // width is diameter × dotRatio², e.g. 20 × 1.5 × 1.5 = 45.
                        case 3:
                            radiusX = diameter * materialData.dotRatio;
                            radiusY = diameter;
                            radiusX *= materialData.dotRatio;
                            //画像からはみ出ないように値を調整する処理
                            PointF ringBottom;
                            PointF ringRight;
                            FindEllipseExtrema(0, 0, radiusX, radiusY, materialData.angle, out ringBottom, out ringRight);
                            ringRight.X = Math.Abs(ringRight.X);
                            ringBottom.Y = Math.Abs(ringBottom.Y);
                            if (x < (ringRight.X - (diameter / 2) + 2)) x = (ringRight.X - (diameter / 2) + 2);
                            if (y < (ringBottom.Y - (diameter / 2) + 2)) y = (ringBottom.Y - (diameter / 2) + 2);
                            if (x > editSize.Width - ringRight.X + (diameter / 2 - 1)) x = (editSize.Width - ringRight.X + (diameter / 2 - 1));
                            if (y > editSize.Height - ringBottom.Y + (diameter / 2 - 1)) y = (editSize.Height - ringBottom.Y + (diameter / 2 - 1));

                            GraphicsPath ellipsePath4 = CreateRotatedEllipse(x, y, radiusX, radiusY, materialData.angle);
                            // Stroked with the spot-coloured pen; nothing is filled.
                            g.DrawPath(pen, ellipsePath4);
                            ellipsePath4.Dispose();
                            break;
                        // Shape 4 is an unrotated circle of the full diameter plus two shorter
                        // concentric arcs.
                        case 4:
                            radiusX = diameter;
                            radiusY = diameter;
                            float radius = diameter / 2;

                            //画像からはみ出ないように値を調整する処理
                            if (x < (radius + 2)) x = (radius + 2);
                            if (y < (radius + 2)) y = (radius + 2);
                            // The right-edge test reduces to x + radius > width. For diameter 20
                            // at width 256, any x above 246 moves to 256 - 20 + 10 - 3 = 243.
                            if (x + ((int)radiusX) - radius > editSize.Width) x = (editSize.Width - (int)(radiusX) + radius - 3);
                            if (y + radius > editSize.Height) y = (editSize.Height - radius - 3);


                            // 指定された位置に半径の同心円を描画
                            g.DrawEllipse(pen, x - radius, y - radius, radiusX, radiusY);
                            // GDI+ measures angles clockwise from the x axis, so both arcs start
                            // at -90 degrees, straight up. They sweep 60 and 30 degrees on circles
                            // of three quarters and one half of the diameter, all centred on (x,
                            // y).
                            g.DrawArc(pen, x - ((radius * 3) / 4), y - ((radius * 3) / 4), (radiusX * 3) / 4, (radiusY * 3) / 4, -90, 60);
                            g.DrawArc(pen, x - (radius / 2), y - (radius / 2), radiusX / 2, radiusY / 2, -90, 30);
                            break;
                        case 5:
                        case 6:

                            // Shapes 5 and 6 are a triangle with a vertical edge diameter tall and
                            // an apex dotLength to the right. Shape 5 is filled and shape 6 is
                            // outline only.
                            int startMargin = 0;
                            int endMargin = 0;
                            radiusX = materialData.dotLength;
                            radiusY = diameter;

                            // The triangle is measured in local coordinates with its first vertex
                            // at the origin. This matches CreateRotateDelta, which rotates about
                            // its first vertex.
                            PointF[] trianglePoints = new PointF[3];
                            trianglePoints[0] = new PointF(0, 0);
                            trianglePoints[1] = new PointF(0, radiusY);
                            trianglePoints[2] = new PointF(radiusX, radiusY / 2);

                            GetTriangleRotatedValues(trianglePoints[0], trianglePoints[1], trianglePoints[2], materialData.angle, out PointF retB, out PointF retR);

                            // Clamping uses only the magnitudes of the rotated extents.
                            retB.X = Math.Abs(retB.X);
                            retB.Y = Math.Abs(retB.Y);
                            retR.X = Math.Abs(retR.X);
                            retR.Y = Math.Abs(retR.Y);

                            // These margins follow materialData.outLineCheck. The fill branch
                            // below decides whether to stroke from outLineCheckBox instead.
                            if (materialData.outLineCheck == true)
                            {
                                startMargin = 2;
                                endMargin = 1;
                            }
                            else
                            {
                                startMargin = 0;
                                endMargin = 0;
                            }

                            if (x < (retB.X + startMargin)) x = (retB.X + startMargin);
                            if (y < (retB.Y + startMargin)) y = (retB.Y + startMargin);
                            // The two bottom checks run in turn. The second lowers y again when
                            // retR.Y is larger than retB.Y.
                            if (x + (retR.X + endMargin) > editSize.Width) x = (editSize.Width - (retR.X + endMargin));
                            if (y + (retB.Y + endMargin) > editSize.Height) y = (editSize.Height - (retB.Y + endMargin));
                            if (y + (retR.Y + endMargin) > editSize.Height) y = (editSize.Height - (retR.Y + endMargin));

                            // The path starts at (x, y) as its first vertex rather than centring
                            // on it, so (x, y) is also the rotation pivot.
                            GraphicsPath polygonPath3 = CreateRotateDelta(x, y, materialData.dotLength, diameter, materialData.angle);
                            if (materialData.shapeType == 6)
                            {
                                g.DrawPath(pen, polygonPath3);
                            }
                            else
                            {
                                g.FillPath(brush, polygonPath3);
                                if (outLineCheckBox.Checked == true)
                                {
                                    g.DrawPath(outlineColorPen, polygonPath3);
                                }
                            }

                            polygonPath3.Dispose();
                            break;
                        case 7:
                        case 8:
                        case 9:

                            int index = 0;

                            // From here on, diameter holds a radius for the rest of this case. The
                            // star path still gets the full size through diameter * 2.
                            diameter /= 2; // 計算が楽なように直径から半径に変換

                            //画像からはみ出ないように値を調整する処理
                            if (x < (diameter + 2)) x = (diameter + 2);
                            if (y < (diameter + 2)) y = (diameter + 2);
                            // The centre is kept at least radius + 2 from the left and top:
                            // diameter 20 gives radius 10 and a minimum x and y of 12.
                            if (x + (diameter * 2) + 2 > editSize.Width) x = (editSize.Width - diameter - 2);
                            if (y + (diameter * 2) + 2 > editSize.Height) y = (editSize.Height - diameter - 2);

                            PointF center = new PointF(x, y);

                            // One path serves all three variants. Shape 8 fills it with a radial
                            // gradient, shape 9 strokes it with the spot pen, and shape 7 fills it
                            // solid.
                            GraphicsPath starPath = CreateRotateStar(x, y, diameter * 2, diameter * 2, materialData.angle);
                            // Shape 8 fades from spotColor at the centre point to DimGray at the
                            // path boundary. A single SurroundColors entry applies to every
                            // boundary point.
                            if (materialData.shapeType == 8)
                            {
                                //グラディエーションブラシ作成
                                PathGradientBrush pBrush = new PathGradientBrush(starPath)
                                {
                                    CenterPoint = center,
                                    CenterColor = spotColor,
                                    SurroundColors = new Color[] { Color.DimGray }
                                };
                                g.FillPath(pBrush, starPath);
                                pBrush.Dispose();
                                if (outLineCheckBox.Checked == true)
                                {
                                    g.DrawPath(outlineColorPen, starPath);
                                }
                            }

                            if (materialData.shapeType == 9)
                            {
                                g.DrawPath(pen, starPath);
                            }

                            if (materialData.shapeType == 7)
                            {
                                g.FillPath(brush, starPath);
                                if (outLineCheckBox.Checked == true)
                                {
                                    g.DrawPath(outlineColorPen, starPath);
                                }
                            }
                            starPath.Dispose();
                            break;
                        case 10:
                        case 11:
                        case 12:

                            // Shapes 10–12 draw a heart 1.5 × diameter wide and 1.2 × diameter
                            // tall, e.g. 30 × 24 for diameter 20. The clamp reuses the extents of
                            // an ellipse of that size.
                            radiusX = diameter * 1.5f;
                            radiusY = diameter + diameter * 0.2f;

                            //画像からはみ出ないように値を調整する処理
                            PointF heartBottom;
                            PointF heartRight;
                            FindEllipseExtrema(0, 0, radiusX, radiusY, materialData.angle, out heartBottom, out heartRight);
                            heartRight.X = Math.Abs(heartRight.X);
                            heartBottom.Y = Math.Abs(heartBottom.Y);
                            // The horizontal margins scale with 0.7 × diameter, and the vertical
                            // ones shift by 0.1 × diameter. For diameter 20, x is bounded by
                            // heartRight.X - 14 + 2, and the lower y bound is heartBottom.Y - 10 +
                            // 2 + 2.
                            if (x < (heartRight.X - (diameter / 2 * 1.4f) + 2)) x = (heartRight.X - (diameter / 2 * 1.4f) + 2);
                            if (y < (heartBottom.Y - (diameter / 2) + (diameter * 0.1f) + 2)) y = (heartBottom.Y - (diameter / 2) + (diameter * 0.1f) + 2);
                            if (x > editSize.Width - heartRight.X + (diameter / 2 * 1.4f) - 2) x = (editSize.Width - heartRight.X + (diameter / 2 * 1.4f) - 2);
                            if (y > editSize.Height - heartBottom.Y + (diameter / 2) - 4) y = (editSize.Height - heartBottom.Y + (diameter / 2) - 4);

                            GraphicsPath heartPath = CreateRotateHert(x, y, radiusX, radiusY, materialData.angle);
                            Pen heartPen = new Pen(spotColor, materialData.outLineSize);
                            // Shape 11 fills with the same unrotated diagonal gradient as shape 2,
                            // shape 10 fills solid, and shape 12 strokes only. The outline for
                            // shapes 10 and 11 follows materialData.outLineCheck.
                            if (materialData.shapeType == 11)
                            {
                                //グラディエーションブラシ作成
                                RectangleF gradientRect3 = new RectangleF(x - (radiusX / 2), y - (radiusY / 2), radiusX, radiusY);
                                brush.Dispose();
                                brush = new LinearGradientBrush(gradientRect3, spotColor, Color.DimGray, LinearGradientMode.ForwardDiagonal);
                                g.FillPath(brush, heartPath);
                                if (materialData.outLineCheck == true)
                                {
                                    g.DrawPath(outlineColorPen, heartPath);
                                }
                            }

                            if (materialData.shapeType == 10)
                            {
                                g.FillPath(brush, heartPath);
                                if (materialData.outLineCheck == true)
                                {
                                    g.DrawPath(outlineColorPen, heartPath);
                                }
                            }

                            if (materialData.shapeType == 12)
                            {
                                g.DrawPath(pen, heartPath);
                            }
                            heartPath.Dispose();
                            break;

                        case 13:

                            // Shape 13 is an unrotated flower polygon with materialData.petal
                            // points. petal must be non-zero, or the 360 / petal division throws
                            // DivideByZeroException.
                            radiusX = diameter;
                            radiusY = diameter;

                            // diameter becomes the outer point radius. The clamp below still uses
                            // the full size held in radiusX and radiusY.
                            diameter /= 2;

                            //画像からはみ出ないように値を調整する処理
                            if (x < (radiusX / 2 + 2)) x = ((int)(radiusX / 2) + 2);
                            if (y < (radiusY / 2 + 2)) y = ((int)(radiusY / 2) + 2);
                            if (x + (radiusX) + 2f > editSize.Width) x = (editSize.Width - (int)(radiusX / 2) - 2);
                            if (y + (radiusY) + 2f > editSize.Height) y = (editSize.Height - (int)(radiusY / 2) - 2);

                            // The polygon alternates an outer tip and an inner notch for each
                            // petal, so it needs 2 × petal vertices.
                            int petal = materialData.petal;
                            PointF[] polygonPoints = new PointF[petal * 2];
                            index = 0;

                            PointF point = new PointF(0, 0);
                            PointF displancementPoint1 = new PointF(0, 0);
                            float tempRadius1 = diameter;
                            float tempRadius2 = diameter * 0.7f;
                            // Inner notches sit at a quarter of the outer radius.
                            float tenkai = diameter * 0.25f;
                            // This is integer division: 7 petals give 51 degrees, so the seven
                            // steps cover 357 degrees rather than a full circle.
                            int zaku = 360 / petal;
                            float kaku;
                            // For an even count the start is 90 plus half a step, e.g. 120 for 6
                            // petals. For an odd count the two half-step terms cancel and the
                            // start stays at 90.
                            if (petal % 2 == 0) kaku = 90 + (zaku / 2);
                            else kaku = 90 - (zaku / 2) + (zaku / 2);
                            // 0.01745 approximates π/180.
                            float angleStep = zaku * 0.01745f; // ラジアンに変換
                            float offset = kaku * 0.01745f; // ラジアンに変換
                            float angleHalfStep = angleStep / 2;

                            SolidBrush flowerPetal = new SolidBrush(spotColor);
                            // The loop bound subtracts 0.1 radian from petal × angleStep. For 5
                            // petals the passes run at 0 to 4 steps past the offset, and a sixth
                            // pass would land 0.1 past the bound.
                            for (float petalAngle = offset; petalAngle <= (offset + (angleStep * petal) - 0.1f); petalAngle += angleStep)
                            {
                                // 行の開始点
                                displancementPoint1.X = (float)(x + tenkai * Math.Cos(petalAngle));
                                displancementPoint1.Y = (float)(y + tenkai * Math.Sin(petalAngle));
                                // 行の終了点
                                point.X = (float)(x + diameter * Math.Cos(petalAngle - angleHalfStep));
                                point.Y = (float)(y + diameter * Math.Sin(petalAngle - angleHalfStep));

                                // Each outer tip sits half a step before its notch angle, so tips
                                // and notches interleave around the centre.
                                polygonPoints[index] = point;
                                polygonPoints[index + 1] = displancementPoint1;

                                index += 2;

                                // Above six petals, the tip radius alternates between the
                                // truncated full radius and 0.7 of it. Radius 10 with 8 petals
                                // gives tips of 10, 7, 10, 7 and so on. With a fractional radius,
                                // the first switch only truncates it, so the first two tips are
                                // both long.
                                if (petal > 6)
                                {
                                    if (diameter == (int)tempRadius1)
                                    {
                                        diameter = (int)tempRadius2;
                                    }
                                    else
                                    {
                                        diameter = (int)tempRadius1;
                                    }
                                }
                            }

                            // FillPolygon joins the last vertex back to the first, which closes
                            // the outline after the final notch.
                            g.FillPolygon(flowerPetal, polygonPoints);
                            if (outLineCheckBox.Checked == true)
                            {
                                g.DrawPolygon(outlineColorPen, polygonPoints);
                            }
                            break;

                        case 14:
                            // Shape 14 is a swell-shaped blob built from two Bézier curves and
                            // rotated about its centre. Its height is the diameter and its width
                            // is diameter × swellValue. The diameter is halved first, so the
                            // clamps work in half-sizes.
                            diameter /= 2;
                            if (x < ((diameter * materialData.swellValue) + 2)) x = ((int)(diameter * materialData.swellValue) + 2);
                            if (y < (diameter + 2)) y = (diameter + 2);
                            if (x + (diameter * materialData.swellValue) + 2f > editSize.Width) x = (editSize.Width - (int)(diameter * materialData.swellValue) - 2);
                            if (y + diameter + 2 > editSize.Height) y = (editSize.Height - diameter - 4);

                            // dia restores the full height. Diameter 20 with swellValue 1.5 gives
                            // top y - 10, bottom y + 10, width 30 and half 15.
                            float dia = diameter * 2;
                            float centerX = x;
                            float centerY = y;
                            float shapeWidth = dia * materialData.swellValue;
                            float half = shapeWidth / 2;
                            float top = centerY - (dia / 2);
                            float bottom = centerY + (dia / 2);
                            float cv = 0.5522848f; // ベジェ曲線用制御点係数（円弧に近似するための値）

                            // The right curve uses the left curve's control points mirrored across
                            // centerX, so the two halves are mirror images of each other.
                            using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
                            {
                                // 左側の曲線（輪郭の膨らみ）
                                path.AddBezier(
                                    centerX, top,
                                    centerX - (half) * cv, centerY - dia * 0.1f,
                                    centerX - (half), centerY + dia * 0.1f,
                                    centerX, bottom
                                );

                                // 右側の曲線
                                path.AddBezier(
                                    centerX, bottom,
                                    centerX + (half), centerY + dia * 0.1f,
                                    centerX + (half) * cv, centerY - dia * 0.1f,
                                    centerX, top                                
                                );

                                path.CloseFigure(); // 輪郭を閉じる

                                using (System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix())
                                {
                                    // Rotating about (x, y) keeps the blob centred on the clamped
                                    // point.
                                    matrix.RotateAt(materialData.angle, new PointF(x, y));
                                    path.Transform(matrix);
                                }

                                // brush gets a fresh solid spotColor brush, which the Dispose at
                                // the end of the loop releases.
                                brush = new SolidBrush(spotColor);
                                Color c1 = Color.FromArgb(materialData.outLineColor_R, materialData.outLineColor_G, materialData.outLineColor_B);
                                // Penを作成（線色：アウトラインカラー、線幅：materialData.outLineSize）
                                using (System.Drawing.Pen pen1 = new System.Drawing.Pen(c1, materialData.outLineSize))
                                {
                                    // ブラシで図形を塗りつぶす
                                    g.FillPath(brush, path);
                                    // アウトラインが有効なら、輪郭線も描画
                                    if (materialData.outLineCheck)
                                    {
                                        g.DrawPath(pen1, path);
                                    }
                                }
                            }
                            break;

                        case 15:
                            // 花弁の大きさ設定
                            float flowerRadius = diameter * 2;
                            // Shape 15 draws petalCount egg-shaped petals radiating from the
                            // centre, with a stamen disc on top. Each petal's width5 is the
                            // diameter and its height5 is diameter × swellValue, e.g. 20 and 30
                            // for diameter 20 and swellValue 1.5.
                            int petalCount = materialData.petal;                  // 花弁の枚数

                            // はみ出さないように座標補正（安全マージン付き）
                            if (x < (diameter / 2) + 2) x = (diameter / 2) + 2;
                            if (y < (diameter / 2) + 2) y = (diameter / 2) + 2;
                            if (x + (diameter / 2) + 2 > editSize.Width) x = editSize.Width - (diameter / 2) - 2;
                            if (y + (diameter / 2) + 2 > editSize.Height) y = editSize.Height - (diameter / 2) - 2;

                            // 花の中心点（円の描画マーカー用）
                            float xx = x;
                            float yy = y;

                            // 花弁の形状サイズ調整（width: 横広がり、height: 縦の長さ）
                            float width5 = flowerRadius / 2f;
                            float height5 = width5 * materialData.swellValue;

                            // 花びら（花弁）を放射状に花枚数分で回転描画
                            Color c15 = Color.FromArgb(materialData.outLineColor_R, materialData.outLineColor_G, materialData.outLineColor_B);
                            // The first pass draws only even-indexed petals, and the second pass
                            // draws the odd ones over them. A petalCount of zero skips both loops
                            // and leaves only the stamen.
                            for (int ii = 0; ii < petalCount; ii++)
                            {
                                // Evenly spaced angles: 5 petals sit at 0, 72, 144, 216 and 288
                                // degrees.
                                float angle5 = 360f * ii / petalCount;

                                using (GraphicsPath petalPath = CreateEggPetal(height5, width5))
                                {
                                    using (Matrix matrix = new Matrix())
                                    {
                                        matrix.Rotate(angle5);
                                        // The translation is appended, so the petal first turns
                                        // about its own local origin and is then moved to (xx,
                                        // yy). Reversing the order would swing the petal around
                                        // the bitmap origin.
                                        matrix.Translate(xx, yy, MatrixOrder.Append);
                                        petalPath.Transform(matrix);
                                    }

                                    // 奇数と偶数で花弁を前後に重ねて立体感を出す
                                    if (ii % 2 == 0)
                                    {
                                        g.FillPath(brush, petalPath);
                                        // アウトライン
                                        if (materialData.outLineCheck == true)
                                        {
                                            using (Pen outlinePen = new Pen(c15, materialData.outLineSize))
                                            {
                                                g.DrawPath(outlinePen, petalPath);
                                            }
                                        }
                                    }
                                }
                            }

                            // Each path is rebuilt here, and only odd indices are drawn.
                            for (int jj = 0; jj < petalCount; jj++)
                            {
                                float angle5 = 360f * jj / petalCount;

                                using (GraphicsPath petalPath = CreateEggPetal(height5, width5))
                                {
                                    using (Matrix matrix = new Matrix())
                                    {
                                        matrix.Rotate(angle5);
                                        matrix.Translate(xx, yy, MatrixOrder.Append);
                                        petalPath.Transform(matrix);
                                    }

                                    // 奇数と偶数で花弁を前後に重ねて立体感を出す
                                    if (jj % 2 != 0)
                                    {
                                        if (materialData.outLineCheck == true)
                                        {
                                            using (Pen outlinePen = new Pen(c15, materialData.outLineSize))
                                            {
                                                g.FillPath(brush, petalPath);
                                                g.DrawPath(outlinePen, petalPath);
                                            }
                                        }
                                        else
                                        {
                                            g.FillPath(brush, petalPath);
                                        }
                                    }
                                }
                            }


                            // 中心の雌しべ（円）をアウトライン付きで描画
                            using (Brush centerBrush = new SolidBrush(stamenColorPanel.BackColor))
                            {
                                // The stamen's fill and stroke colours come from the BackColor of
                                // two form panels, so every spot shares them.
                                Pen stamenPen = new Pen(stamenOutlinePanel.BackColor);

                                // The stamen radius is 15% of width5, e.g. 3 pixels for diameter
                                // 20.
                                float centerRadius = width5 * 0.15f;

                                g.FillEllipse(centerBrush, xx - centerRadius, yy - centerRadius, centerRadius * 2f, centerRadius * 2f);
                                g.DrawEllipse(stamenPen, xx - centerRadius, yy - centerRadius, centerRadius * 2f, centerRadius * 2f);
                            }
                            break;

                        case 16:
                            // Shape 16 draws petal-count rays from the centre. Each ray has a dot
                            // at its tip and a row of dots along it, and diameter becomes the ray
                            // length.
                            diameter /= 2;

                            //画像からはみ出ないように値を調整する処理
                            if (x < (diameter + 3)) x = (diameter + 3);
                            if (y < (diameter + 3)) y = (diameter + 3);
                            if (x + (diameter) + 3f > editSize.Width) x = (editSize.Width - diameter * 2 - 3);
                            if (y + (diameter) + 3f > editSize.Height) y = (editSize.Height - diameter * 2 - 3);

                            int count = materialData.petal; // 放射状の線の本数
                            float outterRadius = diameter; // 放射線の長さ
                            PointF starCenterPoint = new PointF(x, y); // 放射線の中心

                            for (int rayIndex = 0; rayIndex < count; rayIndex++)
                            {
                                // Rays are spaced evenly starting at 0 radians. Because y grows
                                // downward, 4 rays point right, down, left and up.
                                double lineAngle = 2 * Math.PI * rayIndex / count; // 360度を count 等分した角度

                                // 線の先端
                                float tipX = starCenterPoint.X + (float)(Math.Cos(lineAngle) * outterRadius);
                                float tipY = starCenterPoint.Y + (float)(Math.Sin(lineAngle) * outterRadius);
                                // The dot size is a tenth of the ray length, truncated: 4 for a
                                // length of 40. Lengths under 10 give a size of 0.
                                int tipRadius = (int)(diameter * 0.1f);

                                // 線分描画
                                using (Pen linePen = new Pen(Color.LightGray, materialData.outLineSize))
                                {
                                    g.DrawLine(linePen, starCenterPoint, new PointF(tipX, tipY));
                                }
                                g.FillEllipse(brush, tipX - tipRadius / 2, tipY - tipRadius / 2, tipRadius, tipRadius);

                                // fiveCount sets both the number of dot steps and their spacing. A
                                // length of 40 gives 5 and places inner dots at 35, 30, 25 and 20.
                                // Lengths under 16 give fiveCount 1 or less and no inner dots.
                                int fiveCount = (int)(diameter / 8.0f);
                                // メモリごとに放射線上に小円を描く
                                for (int j = 1; j < fiveCount; j++)
                                {
                                    // 線の途中の点 = 中心点の座標 ＋ (三角関数で分解した計算) * (半径 - 線の間隔)
                                    tipX = starCenterPoint.X + (float)(Math.Cos(lineAngle) * (outterRadius - fiveCount * j));
                                    tipY = starCenterPoint.Y + (float)(Math.Sin(lineAngle) * (outterRadius - fiveCount * j));

                                    g.FillEllipse(brush, tipX - tipRadius / 2, tipY - tipRadius / 2, tipRadius, tipRadius);
                                }
                            }
                            break;

                        case 17:
                            // Shape 17 is an annular sector with outer radius diameter and inner
                            // radius half of that, rotated by materialData.angle. Its outline is
                            // always stroked, whatever the outline settings say.
                            if (x < (diameter + 2)) x = ((int)(diameter * 0.5f) + 2);
                            if (y < (diameter + 2)) y = (diameter + 2);
                            if (x + (diameter) + 2f > editSize.Width) x = (editSize.Width - (int)(diameter * 0.6f) - 2);
                            if (y + 2 >= (editSize.Height - 3)) y = (editSize.Height + diameter - (int)(diameter * 0.7f) - 2);

                            PointF pointStar = new PointF(x, y);

                            float fanRadius = diameter;
                            float innerRadius = diameter / 2;

                            // The band is passed as starting at -120 degrees with a 60-degree
                            // width.
                            float sectorW = 60f;
                            float startAngle = -120f;

                            Color c17 = Color.FromArgb(materialData.outLineColor_R, materialData.outLineColor_G, materialData.outLineColor_B);
                            using (GraphicsPath path = CreateAnnularSectorByWidth(pointStar, fanRadius, innerRadius, startAngle, sectorW, materialData.angle))
                            using (Pen sectorPen = new Pen(c17, materialData.outLineSize))
                            {
                                g.FillPath(brush, path);         // 塗りつぶし
                                g.DrawPath(sectorPen, path);     // 外枠線
                            }

                            break;

                        case 18:

                            // Shape 18 is a balloon. It has a body path, an inner ellipse in
                            // another palette colour, a suto rectangle below the body, and a himo
                            // rectangle joined to it by two lines. diameter is halved first.
                            diameter /= 2;
                            // The bottom clamp uses a height of 2.3 × the halved diameter, e.g. 23
                            // for diameter 20.
                            float balloonHeight = diameter + (diameter * 1.3f);

                            if (x < ((int)((diameter * 2) * 0.8f / 2) + 2)) x = (diameter + 2);
                            if (y < (diameter + 2)) y = (diameter + 2);
                            if (x + (diameter) + 2f > editPictureBox.Width) x = (editSize.Width - (int)(diameter) - 2);
                            if (y + balloonHeight + 2f > editPictureBox.Height) y = (editSize.Height - (int)balloonHeight - 2);

                            PointF fuusen = new PointF(x, y);
                            // petalWidth is the full diameter. The inner ellipse r1 is 0.49 of it
                            // wide (0.7 × 0.7) and the full petalWidth tall, e.g. 9.8 × 20 for
                            // diameter 20.
                            float petalWidth = diameter * 2;
                            float balloonZoom = 0.7f;
                            float petalWidth4 = petalWidth * balloonZoom;
                            float petalX = fuusen.X - (petalWidth4 / 2);
                            float petalY = fuusen.Y - (petalWidth / 2);
                            float ww = petalWidth4 * 0.7f;
                            float hh = petalWidth;

                            // The suto rectangle is two thirds of 0.7 × petalWidth wide and a
                            // tenth of petalWidth tall, and its top is 0.45 × petalWidth below the
                            // centre.
                            float sutoX = fuusen.X - (petalWidth4 / 3);
                            float sutoY = fuusen.Y + (petalWidth / 2 * 0.9f);
                            float sutoW = petalWidth4 / 3 * 2;
                            float sutoH = petalWidth * 0.1f;
                            // The himo rectangle is 0.6 of the suto width, inset 0.2 of that width
                            // from the suto rectangle's left edge, and 0.3 × petalWidth below its
                            // bottom.
                            float himoX = sutoX + (sutoW / 2 * 0.4f);
                            float himoY = sutoY + sutoH + petalWidth * 0.3f;
                            float himoW = sutoW * 0.6f;
                            float himoH = sutoH * 2;

                            // koreColor takes the palette colour after spotColor: color1 gives
                            // color2, color2 gives color3, and color3 gives color1. The checks run
                            // in order and later matches win, so when palette colours are equal
                            // the last true test decides.
                            Color koreColor = color1;
                            if (color1 == spotColor) koreColor = color2;
                            if (color2 == spotColor) koreColor = color3;
                            if (color3 == spotColor) koreColor = color1;

                            SolidBrush balloonColor = new SolidBrush(koreColor);

                            Color himoColor = Color.Brown;
                            SolidBrush himoColorBrush = new SolidBrush(himoColor);

                            // 楕円配置
                            RectangleF r1 = new RectangleF(
                                fuusen.X - (ww / 2),
                                fuusen.Y - (hh / 2),
                                ww,
                                hh
                            );
                            Rectangle r2 = new Rectangle((int)sutoX, (int)sutoY, (int)sutoW, (int)sutoH);
                            // r3 spans the suto width along the body's bottom edge at y +
                            // petalWidth/2 and is 5% of petalWidth tall. It is only ever stroked,
                            // never filled.
                            Rectangle r3 = new Rectangle(
                                (int)sutoX,
                                (int)(fuusen.Y + (petalWidth / 2)),
                                (int)sutoW,
                                (int)(petalWidth * 0.05f)
                            );

                            Color c18 = Color.FromArgb(materialData.outLineColor_R, materialData.outLineColor_G, materialData.outLineColor_B);


                            // The using block disposes both the body path and the pen. The balloon
                            // pen width is fixed at 2 and does not use outLineSize.
                            using (GraphicsPath path = Form1.BalloonShape.CreateBalloon3Ellipses(fuusen, petalWidth))
                            using (Pen balloonPen = new Pen(c18, 2))
                            {
                                g.FillPath(brush, path);
                                if (materialData.outLineCheck == true)
                                {
                                    g.DrawPath(balloonPen, path);
                                }
                                
                                // Fill order sets what shows on top: the suto rectangle in spot
                                // colour, then the inner ellipse in koreColor over the body, then
                                // the himo rectangle in brown.
                                g.FillRectangle(brush, r2);
                                g.FillEllipse(balloonColor, r1);
                                g.FillRectangle(himoColorBrush, himoX, himoY, himoW, himoH);
                                if (materialData.outLineCheck == true)
                                {
                                    g.DrawRectangle(balloonPen, r3);
                                    g.DrawEllipse(balloonPen, r1);
                                    g.DrawRectangle(balloonPen, (int)himoX, (int)himoY, (int)himoW, (int)himoH);
                                }
                                // These two lines join the lower corners of the suto rectangle to
                                // the upper corners of the himo rectangle. They are drawn whatever
                                // the outline setting.
                                g.DrawLine(balloonPen, sutoX, sutoY + sutoH, himoX, himoY);
                                g.DrawLine(balloonPen, sutoX + sutoW - 1, sutoY + sutoH - 1, himoX + himoW - 1, himoY - 1);
                            }
                            break;
                    }
                    // Per-spot disposal. By now brush may hold a gradient or a replacement brush
                    // created inside the switch.
                    pen.Dispose();
                    lineColorPen.Dispose();
                    outlineColorPen.Dispose();
                    brush.Dispose();
                }
            }

            // The using block has already released the Graphics, so the caller receives the
            // finished image.
            return bmp;
        }


        /// <summary>
        /// Builds a triangle whose left edge runs vertically from (x, y) to (x, y + h), with its
        /// apex w to the right at mid-height, then rotates it by angle degrees about (x, y). For
        /// x=10, y=10, w=30, h=20 the vertices are (10, 10), (10, 30) and (40, 20). The caller owns
        /// and disposes the returned path.
        /// </summary>
        public static GraphicsPath CreateRotateDelta(float x, float y, float w, float h, float angle)
        {
            GraphicsPath path = new GraphicsPath();

            PointF[] points = new PointF[3];
            points[0] = new PointF(x, y);
            points[1] = new PointF(x, y + h);
            points[2] = new PointF(x + w, y + (h / 2));

            // 多角形の線を追加
            path.AddPolygon(points);

            using (var transform = new System.Drawing.Drawing2D.Matrix())
            {
                // The pivot is the first vertex rather than the centre, so rotation swings the
                // apex around that corner.
                transform.RotateAt(angle, new PointF(x, y));
                path.Transform(transform);
            }

            // GraphicsPathを返す
            return path;
        }
    }
}
