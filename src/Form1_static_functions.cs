/*
 * Builds rotatable GDI+ outline shapes and rotated-point helpers, and handles the form's color,
 * ratio, transparency, brightness and blur controls. Each shape builder creates its outline around
 * a point and then rotates the whole path about that point with a Matrix. The image effects all
 * read from putPictureBox's image and write a new Bitmap into editPictureBox. Optimize then scales
 * that result into complatePictureBox and viewPictureBox, so every effect handler ends by calling
 * it. Settings go into the shared materialData fields, and the small bar images show the current
 * effect level.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace CreateMaterial
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        //星形ポリゴン作成
        public static GraphicsPath CreateRotateStar(float x, float y, float w, float h, float rotateAngle)
        {
            // Makes a five-pointed star centred on (x, y) with outer radius w/2, then rotates it
            // by rotateAngle degrees about the centre. For example, w = 100 gives outer radius 50
            // and inner radius 50 * 4 / 10 = 20.
            GraphicsPath path = new GraphicsPath();

            var polyPt = new PointF[10];
            int numCount = 0;

            int spikes = 4; // 頂点の数
            float outerRadius = w / 2;
            float innerRadius, step;
            float rot = 0;
            var outerPt = new PointF(0, 0);
            var innerPt = new PointF(0, 0);

            PointF center = new PointF(x, y);

            innerRadius = outerRadius * spikes / 10f;
            // 360 / 5 is integer division, giving 72 degrees between points; rot works out to 90,
            // so the first inner point lies straight below the centre in y-down screen
            // coordinates.
            step = 360 / 5;
            rot = (90) - (step / 2) + (step / 2);

            // 0.01745 is an approximation of pi/180 and converts degrees to radians.
            float toRadianStep = step * 0.01745f;
            float toRadianRot = rot * 0.01745f;
            float toRadianStep2 = toRadianStep / 2;

            // Runs exactly five times (i = rot, rot+step, ... rot+4·step); the -0.1 keeps float
            // rounding from allowing a sixth pass that would overrun the ten-slot array.
            for (var i = toRadianRot; i <= (toRadianRot + toRadianStep * 5) - .1f; i += toRadianStep)
            {
                innerPt.X = (float)(center.X + innerRadius * Math.Cos(i));
                innerPt.Y = (float)(center.Y + innerRadius * Math.Sin(i));

                // Each outer tip sits half a step (36 degrees) before its inner notch, so tips and
                // notches alternate around the star.
                outerPt.X = (float)(center.X + outerRadius * Math.Cos(i - toRadianStep2));
                outerPt.Y = (float)(center.Y + outerRadius * Math.Sin(i - toRadianStep2));

                // Two points are written per pass, outer then inner, so the ten entries trace the
                // outline in order.
                polyPt[numCount] = outerPt;
                polyPt[numCount + 1] = innerPt;

                numCount += 2;
            }

            path.AddPolygon(polyPt);

            using (var mat = new Matrix())
            {
                mat.RotateAt(rotateAngle, new PointF(x, y));
                path.Transform(mat);
            }

            return path;
        }



        //ハートポリゴン作成
        public static GraphicsPath CreateRotateHert(float x, float y, float w, float h, float angle)
        {
            // Draws a heart from two mirrored cubic Bezier lobes that meet at a bottom tip below
            // the centre and a dip above it, then rotates by angle about (x, y). For w = h = 40: r
            // = 20, heartWidth = 60, heartHeight = 44, left = x-30, right = x+30, top = y-16,
            // bottom = y+20.
            GraphicsPath path = new GraphicsPath();
            float r = w / 2;
            float heartWidth = w * 1.5f;
            float heartHeight = h + r * 0.2f;

            PointF[] points = new PointF[8];
            var center = new PointF(x, y);

            var left = center.X - w*0.75f;
            var top = center.Y - r + r * 0.2f;
            var right = center.X + w*0.75f;
            var bottom = center.Y + r;

            // hw equals 0.75·w, so left + hw is exactly x; the tip and the dip both sit on the
            // vertical line through the centre.
            var hw = (heartWidth / 2);

            points[0] = new PointF(left + hw, bottom);
            points[1] = new PointF(left, bottom - heartHeight/4);
            // The upper control points lie heartWidth/3 above the dip (20 px in the w = 40
            // example), which is what bulges the lobes upward.
            points[2] = new PointF(left + heartWidth / 15, top - heartWidth / 3);
            points[3] = new PointF(left + hw, top);
            points[4] = points[3];
            points[5] = new PointF(right - heartWidth / 15, top - heartWidth / 3);
            points[6] = new PointF(right, bottom - heartHeight/4);
            points[7] = points[0];

            // The left lobe runs tip to dip, and the right lobe runs dip back to tip, so the two
            // curves form one connected figure.
            path.AddBezier(points[0], points[1], points[2], points[3]);
            path.AddBezier(points[4], points[5], points[6], points[7]);

            // GraphicsPath全体を回転移動させる。分かりやすく、計算面倒なので、この方法で回転させる。
            using (var mat = new Matrix())
            {
                mat.RotateAt(angle, new PointF(x, y));
                path.Transform(mat);
            }

            return path;
        }



        // 扇型でドーナッツの輪の厚みが指定ができるバージョン
        public static GraphicsPath CreateAnnularSectorByWidth(PointF center, float outerRadius, float width, float startAngle, float sweepAngle,float angle)
        {
            // Builds a ring segment: the outer arc of radius outerRadius and an inner arc width
            // smaller, both sweeping from startAngle by sweepAngle degrees. A width larger than
            // outerRadius is clamped so the inner radius becomes 0.
            float innerRadius = outerRadius - width;
            if (innerRadius < 0) innerRadius = 0;

            GraphicsPath path = new GraphicsPath();

            RectangleF outerRect = new RectangleF(
                center.X - outerRadius,
                center.Y - outerRadius,
                outerRadius * 2,
                outerRadius * 2
            );

            RectangleF innerRect = new RectangleF(
                center.X - innerRadius,
                center.Y - innerRadius,
                innerRadius * 2,
                innerRadius * 2
            );

            path.AddArc(outerRect, startAngle, sweepAngle);
            // The inner arc is added in reverse (start at the far end, negative sweep), so the
            // path returns along the inner edge. GraphicsPath joins it to the outer arc's end with
            // a straight line.
            path.AddArc(innerRect, startAngle + sweepAngle, -sweepAngle);

            // ★ 回転移動
            using (var mat = new Matrix())
            {
                mat.RotateAt(angle, new PointF(center.X, center.Y));
                path.Transform(mat);
            }
            // Closing draws the second radial edge back to the outer arc's start. The figure is
            // closed after the rotation, which only moves the points.
            path.CloseFigure();
            return path;
        }

        // 卵型パスを作る（中心(0,0)、横幅w、縦幅h）
        private GraphicsPath CreateEggPetal(float w, float h)
        {
            // Returns a closed petal whose pointed tip is at the origin and whose two Bezier sides
            // meet at (0, h/2). The curves bulge out to the left via x = -w/2 and -w/3 and to the
            // right via the mirrored controls.
            GraphicsPath path = new GraphicsPath();

            // 左尖がり頂点
            PointF left = new PointF(0, 0);
            PointF leftControl = new PointF(-w / 2f, 0);
            PointF control = new PointF(-w / 3f, h / 2f);
            PointF center = new PointF(0, h / 2f);

            // ベジェで膨らみを作る（上側）
            path.AddBezier(left, leftControl, control, center);

            // 下側もベジェで膨らみを作る
            path.AddBezier(center, new PointF(w / 3f, h / 2f), new PointF(w / 2f, 0), left);

            path.CloseFigure();
            return path;
        }

        // 楕円上の回転済み点を返すヘルパー
        private PointF GetRotatedEllipsePoint(double cx, double cy, double rx, double ry, double rotDeg, double tDeg)
        {
            // Uses the parametric ellipse (rx·cos t, ry·sin t) rotated by phi and offset by (cx,
            // cy). For example, rx = 10, ry = 5, rot = 90, t = 0 gives (cx, cy + 10).
            double t = tDeg * Math.PI / 180.0;       // パラメータ角（楕円パス角）
            double phi = rotDeg * Math.PI / 180.0;   // 回転角

            double cosT = Math.Cos(t);
            double sinT = Math.Sin(t);
            double cosP = Math.Cos(phi);
            double sinP = Math.Sin(phi);

            // 楕円上の点を回転適用した座標
            float x = (float)(cx + rx * cosT * cosP - ry * sinT * sinP);
            float y = (float)(cy + rx * cosT * sinP + ry * sinT * cosP);

            return new PointF(x, y);
        }

        // 回転楕円の最下点と右端点を求める（角度探索）
        private void FindEllipseExtrema(double cx, double cy, double rx, double ry, double rotDeg, out PointF bottomPoint, out PointF rightPoint)
        {
            // Samples 3600 points at 0.1° steps and keeps the point with the smallest Y and the
            // one with the largest X. Results are accurate only to that sampling step, and on ties
            // the first sampled point wins because the tests are strict.
            double minY = double.MaxValue;
            double maxX = double.MinValue;

            bottomPoint = new PointF();
            rightPoint = new PointF();

            // 0〜360度の角度で細かく走査して探索（細かく調整可）
            for (double t = 0; t < 360.0; t += 0.1)
            {
                PointF p = GetRotatedEllipsePoint(cx, cy, rx, ry, rotDeg, t);

                // Y座標最小（最下点）判定
                if (p.Y < minY)
                {
                    minY = p.Y;
                    bottomPoint = p;
                }

                // X座標最大（右端点）判定
                if (p.X > maxX)
                {
                    maxX = p.X;
                    rightPoint = p;
                }
            }
        }

        //=========================================================================================================================
        // 指定点を中心に回転した点を返す
        private PointF RotatePoint(PointF p, PointF pivot, double angleDeg)
        {
            // Rotates p about pivot by the standard 2D rotation of its offset. In GDI+'s y-down
            // coordinates a positive angle turns clockwise on screen; for example, (pivot.X+10,
            // pivot.Y) at 90° becomes (pivot.X, pivot.Y+10).
            double angleRad = angleDeg * Math.PI / 180.0;
            double cos = Math.Cos(angleRad);
            double sin = Math.Sin(angleRad);

            double dx = p.X - pivot.X;
            double dy = p.Y - pivot.Y;

            float xNew = (float)(pivot.X + dx * cos - dy * sin);
            float yNew = (float)(pivot.Y + dx * sin + dy * cos);

            return new PointF(xNew, yNew);
        }

        // 三角形の回転後の右端点と左下端点を求める
        private void GetTriangleRotatedValues(PointF A, PointF B, PointF C, double angleDeg, out PointF right, out PointF leftBottom)
        {
            // A:頂点, B:左底, C:右底
            // Aを中心にBとCを回転

            PointF rotatedB = RotatePoint(B, A, angleDeg);
            // A is the pivot and is not moved. The out values are simply rotated B and rotated C,
            // so which one is actually rightmost or lowest depends on the input and the angle.
            PointF rotatedC = RotatePoint(C, A, angleDeg);

            // 回転後の右端点 = 回転後のB
            right = rotatedB;

            // 回転後の左下端点 = 回転後のC
            leftBottom = rotatedC;
        }

        //=========================================================================================================================



        //ぼかしチェックボックス
        private void BlurCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // When the box is checked, blurs the current edit image with blurBarValue and crops
            // off the bw-pixel margin that BoxBlur leaves unwritten. It then stretches the rest
            // onto a 256×256 canvas filled with the background color. Unchecking discards the blur
            // by reloading the image from putPictureBox.
            if(blurCheckBox.Checked == true) 
            {
                materialData.bokasi = true;

                //編集用画像セット
                Bitmap bmp = new Bitmap(editPictureBox.Image);
                bmp.SetResolution(96F, 96F);

                bmp = BoxBlur(bmp, blurBarValue);

                // bw equals BoxBlur's radius (blurSize / 2); for blurBarValue 5, bw = 2, so the
                // source rectangle starts at (2, 2).
                int bw = blurBarValue / 2;

                Rectangle paint = new Rectangle(0, 0, 256, 256);
                Rectangle fram = new Rectangle(bw, bw, bmp.Width - bw, bmp.Height - bw);
                
                Bitmap nbmp = new Bitmap(256, 256);
                Brush nb = new System.Drawing.SolidBrush(backPanel.BackColor);
                Graphics g = System.Drawing.Graphics.FromImage(nbmp);
                // The background fill shows through wherever the stretched source has transparent
                // pixels.
                g.FillRectangle(nb, paint);
                g.DrawImage(bmp, paint, fram, GraphicsUnit.Pixel);
                g.Dispose();
                nb.Dispose();

                bmp = nbmp;

                editPictureBox.Image = bmp;    //元画像に上書き

                // Optimize must run after editPictureBox changes so the preview and viewer pick up
                // the new image.
                Optimize();
            }
            else
            {
                materialData.bokasi = false;

                //編集用画像セット
                Bitmap bmp = new Bitmap(putPictureBox.Image);
                bmp.SetResolution(96F, 96F);

                editPictureBox.Image = bmp;    //元画像に上書き

                Optimize();
            }
        }


        /// <summary>
        /// Rendering itself is done entirely by DrawMaterial.
        /// </summary>
        private void MakeButton_Click(object sender, EventArgs e)
        {
            DrawMaterial();
        }


        /// <summary>
        /// The numeric value is truncated to int when it is stored.
        /// </summary>
        private void SpotCountNumeric_ValueChanged(object sender, EventArgs e)
        {
            materialData.spotCountMax = (int)spotCountNumeric.Value;
        }

        //=================================================================================================================

        private void BackColorButton_Click(object sender, EventArgs e)
        {
            // Seeding the dialog with the panel's color means that cancelling leaves the same
            // color, because the dialog's result is not checked. The R, G and B channels are then
            // copied into materialData and mirrored in the three numeric boxes.
            colorDialog.Color = backPanel.BackColor;
            colorDialog.ShowDialog();
            backPanel.BackColor = colorDialog.Color;

            materialData.backColor_R = backPanel.BackColor.R;
            materialData.backColor_G = backPanel.BackColor.G;
            materialData.backColor_B = backPanel.BackColor.B;

            backRNumericUpDown.Value = materialData.backColor_R;
            backGNumericUpDown.Value = materialData.backColor_G;
            backBNumericUpDown.Value = materialData.backColor_B;

            // Background alpha comes only from the transparency checkbox: 0 when checked,
            // otherwise fully opaque 255.
            if (backTransCheckBox.Checked == true)
            {
                materialData.backColor_A = 0;
            }
            else
            {
                materialData.backColor_A = 255;
            }

        }

        /// <summary>
        /// Works the same way as the background picker but for the first dot color, without an
        /// alpha step; the handlers for dot colors 2 and 3 below do the same.
        /// </summary>
        private void Color1Button_Click(object sender, EventArgs e)
        {
            colorDialog.Color = color1Panel.BackColor;
            colorDialog.ShowDialog();
            color1Panel.BackColor = colorDialog.Color;

            materialData.dot1Color_R = color1Panel.BackColor.R;
            materialData.dot1Color_G = color1Panel.BackColor.G;
            materialData.dot1Color_B = color1Panel.BackColor.B;

            c1RNumericUpDown.Value = materialData.dot1Color_R;
            c1GNumericUpDown.Value = materialData.dot1Color_G;
            c1BNumericUpDown.Value = materialData.dot1Color_B;
        }

        private void Color2Button_Click(object sender, EventArgs e)
        {
            colorDialog.Color = color2Panel.BackColor;
            colorDialog.ShowDialog();
            color2Panel.BackColor = colorDialog.Color;

            materialData.dot2Color_R = color2Panel.BackColor.R;
            materialData.dot2Color_G = color2Panel.BackColor.G;
            materialData.dot2Color_B = color2Panel.BackColor.B;

            c2RNumericUpDown.Value = materialData.dot2Color_R;
            c2GNumericUpDown.Value = materialData.dot2Color_G;
            c2BNumericUpDown.Value = materialData.dot2Color_B;
        }

        private void Color3Button_Click(object sender, EventArgs e)
        {
            colorDialog.Color = color3Panel.BackColor;
            colorDialog.ShowDialog();
            color3Panel.BackColor = colorDialog.Color;

            materialData.dot3Color_R = color3Panel.BackColor.R;
            materialData.dot3Color_G = color3Panel.BackColor.G;
            materialData.dot3Color_B = color3Panel.BackColor.B;

            c3RNumericUpDown.Value = materialData.dot3Color_R;
            c3GNumericUpDown.Value = materialData.dot3Color_G;
            c3BNumericUpDown.Value = materialData.dot3Color_B;
        }

        /// <summary>
        /// Reads the channels from the dialog instead of the panel, which gives the same values
        /// because the panel was just set from the dialog.
        /// </summary>
        private void LineColorButton_Click(object sender, EventArgs e)
        {
            colorDialog.Color = lineColorPanel.BackColor;
            colorDialog.ShowDialog();
            lineColorPanel.BackColor = colorDialog.Color;

            materialData.lineColor_R = colorDialog.Color.R;
            materialData.lineColor_G = colorDialog.Color.G;
            materialData.lineColor_B = colorDialog.Color.B;

            lineRNumericUpDown.Value = materialData.lineColor_R;
            lineGNumericUpDown.Value = materialData.lineColor_G;
            lineBNumericUpDown.Value = materialData.lineColor_B;
        }

        private void OutLineButton_Click(object sender, EventArgs e)
        {
            colorDialog.Color = outLineColorPanel.BackColor;
            colorDialog.ShowDialog();
            outLineColorPanel.BackColor = colorDialog.Color;

            materialData.outLineColor_R = colorDialog.Color.R;
            materialData.outLineColor_G = colorDialog.Color.G;
            materialData.outLineColor_B = colorDialog.Color.B;

            outLineRNumericUpDown.Value = materialData.outLineColor_R;
            outLineGNumericUpDown.Value = materialData.outLineColor_G;
            outLineBNumericUpDown.Value = materialData.outLineColor_B;
        }

        /// <summary>
        /// selectSet packs the three combo selections into a decimal code with one digit per box.
        /// For example, indices 0, 2, 1 give A = 1, B = 3, C = 2 and selectSet = 132.
        /// </summary>
        private void Quant1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectA = quant1ComboBox.SelectedIndex + 1;
            selectSet = selectA * 100 + selectB * 10 + selectC;
        }

        private void Quant2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectB = quant2ComboBox.SelectedIndex + 1;
            selectSet = selectA * 100 + selectB * 10 + selectC;
        }

        private void Quant3ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectC = quant3ComboBox.SelectedIndex + 1;
            selectSet = selectA * 100 + selectB * 10 + selectC;
        }

        /// <summary>
        /// Keeps the dot ratio out of the open range (-1, 1). Reaching exactly -1 jumps to 1, and
        /// any value strictly between -1 and 1 jumps to -1.1.
        /// </summary>
        private void Ratio1NumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            float ratio = (float)ratio1NumericUpDown.Value;
            if(ratio == -1)
            {
                materialData.dotRatio = 1;
                // Writing Value back raises ValueChanged again. On that second pass 1 (or -1.1)
                // falls through to the normal store below.
                ratio1NumericUpDown.Value = (decimal)materialData.dotRatio;
                return;
            }
            if(ratio < 1 && ratio > -1)
            {
                materialData.dotRatio = -1.1f;
                ratio1NumericUpDown.Value = (decimal)materialData.dotRatio;
                return;
            }
            materialData.dotRatio = ratio;
        }

        /// <summary>
        /// firstLength holds the last value that was stored normally, which lets the handler tell
        /// the direction of a one-step change. Stepping down from 1 to 0 jumps to -2, and stepping
        /// up from -2 to -1 jumps to 1, so 0 and -1 are skipped.
        /// </summary>
        private void LongNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            int newLength = (int)longNumericUpDown.Value;

            //前回が 1 で 今回が 0 の場合
            if (firstLength == 1 && newLength == 0)
            {
                materialData.dotLength = -2;
                // The write-back re-enters this handler with -2 while firstLength is still 1, so
                // neither special case matches and -2 is stored and remembered as firstLength.
                longNumericUpDown.Value = materialData.dotLength;
                return;
            }

            //前回が -2 で 今回が -1 の場合
            if (firstLength == -2 && newLength == -1)
            {
                materialData.dotLength = 1;
                longNumericUpDown.Value = materialData.dotLength;
                return;
            }

            materialData.dotLength = newLength;
            firstLength = newLength;
        }


        //バー描画
        public void DrawTransBar(float level)
        {
            // Converts the alpha level into a 0..20 bar level and fills that many twentieths of
            // the picture width with a vertical gradient. At level 0 a blank 200×16 bitmap is
            // shown, because a gradient brush cannot be built over an empty rectangle.
            int trackBarValue = TrackBarFromTransValue(level);

            Bitmap bmp = new Bitmap(200, 16);
            if (trackBarValue == 0)
            {
                transBarPictureBox.Image = bmp;
            }
            else
            {
                Color color1 = System.Drawing.Color.PeachPuff;
                int r = transBarPictureBox.Width / 20;
                Graphics g = Graphics.FromImage(bmp);
                // With a 200-px box, r = 10; alpha 0.5 maps to level 10, giving a 100-px filled
                // bar.
                Rectangle rect = new Rectangle(0, 0, r * trackBarValue, 16);
                LinearGradientBrush brush = new LinearGradientBrush(rect, color1, System.Drawing.Color.DimGray, 90f);
                g.FillRectangle(brush, rect);
                transBarPictureBox.Image = bmp;
                g.Dispose();
            }
        }

        //バー描画
        public void DrawBrightBar(float level)
        {
            // Draws a bar that grows from the box's horizontal midpoint: left in HotPink for
            // negative levels and right in LightPink for positive ones. Level 0 shows an empty
            // bitmap.
            Color color1 = System.Drawing.Color.HotPink;
            Color color2 = System.Drawing.Color.LightPink;

            Bitmap bmp = new Bitmap(brightBarPictureBox.Width, brightBarPictureBox.Height);
            if (level == 0)
            {
                brightBarPictureBox.Image = bmp;
            }
            else
            {
                float bw = 5.0f;
                //描画範囲設定
                RectangleF rect = new RectangleF(brightBarPictureBox.Width / 2, 0, bw * level, brightBarPictureBox.Height);
                Brush brush = new LinearGradientBrush(rect, color1, System.Drawing.Color.DimGray, 90.0F);

                Graphics g = Graphics.FromImage(bmp);
                if (level < 0)
                {
                    // For level -0.25: w = 5, so the rectangle starts 25 px left of the midpoint
                    // and is 25 px wide (100 px per full unit).
                    float w = level * -20;
                    rect = new RectangleF(brightBarPictureBox.Width / 2 - bw * w, 0, bw * w, brightBarPictureBox.Height);
                    brush.Dispose();
                    brush = new LinearGradientBrush(rect, color1, System.Drawing.Color.DimGray, 90.0F);
                }
                if (level > 0)
                {
                    // The positive side uses the same scale: level 0.5 gives a 50-px rectangle
                    // starting at the midpoint.
                    rect = new RectangleF(brightBarPictureBox.Width / 2, 0, bw * level * 20, brightBarPictureBox.Height);
                    brush.Dispose();
                    brush = new LinearGradientBrush(rect, color2, System.Drawing.Color.DimGray, 90.0F);
                }
                g.FillRectangle(brush, rect);
                brush.Dispose();

                brightBarPictureBox.Image = bmp;
                g.Dispose();
            }
        }

        //バー描画
        public void DrawBlurBar(int level)
        {
            // The blur bar level runs from 0 to 5, so each level fills one fifth of the box width;
            // level 5 fills it completely.
            Bitmap bmp = new Bitmap(blurBarPictureBox.Width, 16);
            if (level == 0)
            {
                blurBarPictureBox.Image = bmp;
            }
            else
            {
                Color color1 = System.Drawing.Color.LightBlue;
                int r = blurBarPictureBox.Width / 5;
                Graphics g = Graphics.FromImage(bmp);
                Rectangle rect = new Rectangle(0, 0, r * level, 16);
                LinearGradientBrush brush = new LinearGradientBrush(rect, color1, System.Drawing.Color.DimGray, 90f);
                g.FillRectangle(brush, rect);
                blurBarPictureBox.Image = bmp;
                g.Dispose();
            }
        }


        //トラックバー数値変換
        public int TrackBarFromTransValue(float value)
        {
            // Maps alpha values in 0.05 steps to bar levels 20 down to 0, the inverse of alpha =
            // (20 - level) / 20. The cases need exact float matches. A value computed as k/20f
            // equals the matching literal, but any value outside the table returns 0.
            int barLevel = 0;
            switch (value)
            {
                //0.05刻み
                case (0):
                    barLevel = 20;
                    break;
                case (0.05f):
                    barLevel = 19;
                    break;
                case (0.1f):
                    barLevel = 18;
                    break;
                case (0.15f):
                    barLevel = 17;
                    break;
                case (0.2f):
                    barLevel = 16;
                    break;
                case (0.25f):
                    barLevel = 15;
                    break;
                case (0.3f):
                    barLevel = 14;
                    break;
                case (0.35f):
                    barLevel = 13;
                    break;
                case (0.4f):
                    barLevel = 12;
                    break;
                case (0.45f):
                    barLevel = 11;
                    break;
                case (0.5f):
                    barLevel = 10;
                    break;
                case (0.55f):
                    barLevel = 9;
                    break;
                case (0.6f):
                    barLevel = 8;
                    break;
                case (0.65f):
                    barLevel = 7;
                    break;
                case (0.7f):
                    barLevel = 6;
                    break;
                case (0.75f):
                    barLevel = 5;
                    break;
                case (0.8f):
                    barLevel = 4;
                    break;
                case (0.85f):
                    barLevel = 3;
                    break;
                case (0.9f):
                    barLevel = 2;
                    break;
                case (0.95f):
                    barLevel = 1;
                    break;
                case (1):
                    barLevel = 0;
                    break;
            }
            return barLevel;
        }

        //左クリック
        private void TransLeftButton_Click(object sender, EventArgs e)
        {
            // Lowers the bar level by one, which raises alpha by 0.05 (less transparent). It then
            // re-fades the base image from putPictureBox and refreshes the preview. For example,
            // alpha 0.5 is level 10, which becomes level 9 and alpha 0.55.
            if (transCheckBox.Checked == true)
            {
                int v = TrackBarFromTransValue(transBarValue);
                v--;
                if (v <= 0)
                {
                    v = 0;
                }
                // Clamping the level to 0..20 before converting keeps alpha within 0..1.
                transBarValue = (20.0f - v) / 20.0f;    //20=バーの最大 値を0～1にする
                DrawTransBar(transBarValue);
                //描画判定

                Bitmap bmp = new Bitmap(putPictureBox.Image);
                bmp = FadeImage(bmp, transBarValue);

                editPictureBox.Image = bmp;    //元画像に上書き

                Optimize();

                // Rounding to two places keeps accumulated float error out of the label; the
                // displayed percentage is the transparency, (1 - alpha)·100, so alpha 0.55 shows
                // 45%.
                transBarValue = (float)Math.Round(transBarValue, 2, MidpointRounding.AwayFromZero);
                float p = (1 - transBarValue) * 100;
                // A float result equal to 5.000001f is shown as 5% rather than printed as is.
                if (p == (5.000001f))
                {
                    transPercentLabel.Text = "5%";
                }
                else
                {
                    transPercentLabel.Text = p.ToString() + "%";
                }
            }
        }

        //右クリック
        private void TransRightButton_Click(object sender, EventArgs e)
        {
            // Raises the bar level by one, which lowers alpha by 0.05. At the ceiling of 20 alpha
            // becomes 0, a fully transparent image.
            if (transCheckBox.Checked == true)
            {
                int v = TrackBarFromTransValue(transBarValue);
                v++;
                if (v >= 20)
                {
                    v = 20;
                }
                transBarValue = (20.0f - v) / 20.0f;    //20=バーの最大 値を0～1にする
                DrawTransBar(transBarValue);

                transBarValue = (float)Math.Round(transBarValue, 2, MidpointRounding.AwayFromZero);
                float p = (1 - transBarValue) * 100;
                if (p == (5.000001f))
                {
                    transPercentLabel.Text = "5%";
                }
                else
                {
                    transPercentLabel.Text = p.ToString() + "%";
                }

                //描画判定
                Bitmap bmp = new Bitmap(putPictureBox.Image);
                bmp = FadeImage(bmp, transBarValue);

                editPictureBox.Image = bmp;    //元画像に上書き

                Optimize();
            }
        }

        //左クリック
        private void BrightLeftButton_Click(object sender, EventArgs e)
        {
            // Lowers brightness by 0.05, rounds to two decimals so repeated steps stay on the 0.05
            // grid, and clamps at -1. It then redraws the bar, updates the percentage label and
            // rebuilds the edit image from putPictureBox.
            if (brightCheckBox.Checked == true)
            {
                brightBarValue -= 0.05f;

                brightBarValue = (float)Math.Round(brightBarValue, 2, MidpointRounding.AwayFromZero);
                if (brightBarValue <= -1.0f)
                {
                    brightBarValue = -1.0f;
                }

                DrawBrightBar(brightBarValue);

                brightBarValue = (float)Math.Round(brightBarValue, 2, MidpointRounding.AwayFromZero);
                // The label shows brightness × 100, so -0.15 displays as -15%.
                float p = brightBarValue * 100;

                brightPercentLabel.Text = p.ToString() + "%";

                //描画判定
                Bitmap bmp = new Bitmap(putPictureBox.Image);
                bmp = AdjustBrightness(bmp, brightBarValue);


                editPictureBox.Image = bmp;    //元画像に上書き



                Optimize();
            }
        }

        //右クリック
        private void BrightRightButton_Click(object sender, EventArgs e)
        {
            // Raises brightness by 0.05 with the same rounding, capped at 1.0.
            if (brightCheckBox.Checked == true)
            {
                brightBarValue += 0.05f;

                brightBarValue = (float)Math.Round(brightBarValue, 2, MidpointRounding.AwayFromZero);
                if (brightBarValue > 1.0f)
                {
                    brightBarValue = 1.0f;
                }

                DrawBrightBar(brightBarValue);

                brightBarValue = (float)Math.Round(brightBarValue, 2, MidpointRounding.AwayFromZero);
                float p = brightBarValue * 100;

                brightPercentLabel.Text = p.ToString() + "%";

                //描画判定
                Bitmap bmp = new Bitmap(putPictureBox.Image);
                bmp = AdjustBrightness(bmp, brightBarValue);

                editPictureBox.Image = bmp;    //元画像に上書き

                Optimize();
            }
        }

        //左クリック
        private void BlurLeftButton_Click(object sender, EventArgs e)
        {
            // Blur sizes are odd kernel widths (1, 3, 5, 7, 9, 11), and the bar level is (size -
            // 1) / 2, from 0 to 5. Stepping left lowers the level with a floor of 0; for example,
            // size 5 is level 2, which becomes level 1 and size 3.
            if (blurCheckBox.Checked == true)
            {
                int barLevel = (blurBarValue - 1) / 2;
                barLevel--;
                if (barLevel <= 0)
                {
                    barLevel = 0;
                }
                blurBarValue = barLevel * 2 + 1;
                DrawBlurBar(barLevel);

                //描画判定
                Bitmap bmp = new Bitmap(putPictureBox.Image);
                // Blurs the unedited base image from putPictureBox, not the current edit image.
                bmp = BoxBlur(bmp, blurBarValue);



                int bw = blurBarValue / 2;

                Rectangle paint = new Rectangle(0, 0, 256, 256);
                // The source crop skips the bw-pixel unblurred margin at the top-left and trims
                // further pixels at the right and bottom before stretching to 256×256.
                Rectangle fram = new Rectangle(bw, bw, bmp.Width  - bw-4, bmp.Height - bw-2);

                Bitmap nbmp = new Bitmap(256, 256);
                Brush nb = new System.Drawing.SolidBrush(backPanel.BackColor);
                Graphics g = System.Drawing.Graphics.FromImage(nbmp);
                g.FillRectangle(nb, paint);
                g.DrawImage(bmp, paint, fram, GraphicsUnit.Pixel);
                g.Dispose();
                nb.Dispose();

                bmp = nbmp;

                editPictureBox.Image = bmp;    //元画像に上書き

                Optimize();
            }
        }

        //右クリック
        private void BlurRightButton_Click(object sender, EventArgs e)
        {
            // Stepping right raises the level, capped at 5 (size 11); for example, size 5 becomes
            // size 7. The crop and stretch that follow are the same as in the left-button handler.
            if (blurCheckBox.Checked == true)
            {
                //バーのレベル番号取得
                int barLevel = (blurBarValue - 1) / 2;
                barLevel++;
                if (barLevel >= 5)
                {
                    barLevel = 5;
                }
                blurBarValue = barLevel * 2 + 1;
                DrawBlurBar(barLevel);

                //描画判定
                Bitmap bmp = new Bitmap(putPictureBox.Image);
                bmp = BoxBlur(bmp, blurBarValue);



                int bw = blurBarValue / 2;

                Rectangle paint = new Rectangle(0, 0, 256, 256);
                Rectangle fram = new Rectangle(bw, bw, bmp.Width - bw - 4, bmp.Height - bw - 2);

                Bitmap nbmp = new Bitmap(256, 256);
                Brush nb = new System.Drawing.SolidBrush(backPanel.BackColor);
                Graphics g = System.Drawing.Graphics.FromImage(nbmp);
                g.FillRectangle(nb, paint);
                g.DrawImage(bmp, paint, fram, GraphicsUnit.Pixel);
                g.Dispose();
                nb.Dispose();

                bmp = nbmp;


                editPictureBox.Image = bmp;    //元画像に上書き

                Optimize();
            }
        }



        // 透明度を変える
        public static Bitmap FadeImage(Bitmap src, float alpha)
        {
            // A new ColorMatrix starts as the identity, so setting Matrix33 scales only the alpha
            // channel. alpha 0.5 halves every pixel's opacity and 0 makes the image fully
            // transparent. The result is a new 96-dpi bitmap the same size as src, which is left
            // unchanged.
            ColorMatrix cm = new ColorMatrix();
            cm.Matrix33 = alpha;

            ImageAttributes ia = new ImageAttributes();
            ia.SetColorMatrix(cm);

            Bitmap b = new Bitmap(src.Width, src.Height);
            b.SetResolution(96F, 96F);

            using (Graphics g = Graphics.FromImage(b))
            {
                g.DrawImage(
                    src,
                    new Rectangle(0, 0, src.Width, src.Height),
                    0,
                    0,
                    src.Width,
                    src.Height,
                    GraphicsUnit.Pixel,
                    ia);
            }

            return b;
        }

        // 明るさを変える
        public static Bitmap AdjustBrightness(Bitmap src, float brightness)
        {
            // ①ColorMatrixオブジェクトを作成
            float[][] ptsArray ={
        new float[]{1, 0, 0, 0, 0},
        new float[]{0, 1, 0, 0, 0},
        new float[]{0, 0, 1, 0, 0},
        new float[]{0, 0, 0, 1, 0},
        new float[]{brightness, brightness, brightness, 0, 1}};


            //ColorMatrix オブジェクトの初期化
            ColorMatrix ia = new ColorMatrix(ptsArray);
            // ②ImageAttributesオブジェクトを作成して、
            //関連付けたいColorMatrixをSetColorMatrixで設定
            ImageAttributes ib = new ImageAttributes();
            // The fifth row of the matrix adds brightness to R, G and B on a 0..1 scale; for
            // example, 0.2 adds about 51 of 255 to each channel, with results clamped. Alpha is
            // passed through unchanged.
            ib.SetColorMatrix(ia);



            //新しい大きさの画像を作る
            Bitmap resizedImg = new Bitmap(src.Width, src.Height);
            // The output is the same size as the source; the 96-dpi setting keeps DrawImage's
            // pixel mapping at 1:1.
            resizedImg.SetResolution(96F, 96F);
            //指定した大きさの画像のGraphicsの作成
            using (Graphics g = Graphics.FromImage(resizedImg))
            {
                //③DrawImage (画像、描画する領域、X、Y、幅、高さ、描画する画像のユニット、ImageAttributesオブジェクト)で描画
                g.DrawImage(src, new Rectangle(0, 0,
                    resizedImg.Width, resizedImg.Height),
                    0, 0, src.Width, src.Height, GraphicsUnit.Pixel, ib);
            }

            return resizedImg;
        }

        // 画像のぼかし
        public static Bitmap BoxBlur(Bitmap src, int blurSize)
        {
            // ぼかし範囲
            int r = blurSize / 2;

            // 出力先画像
            Bitmap dst = new Bitmap(src.Width, src.Height);

            // Only pixels at least r from every edge get the full (2r+1)² window. The r-pixel
            // border of dst keeps the default zeroed (transparent) pixels, which is why the
            // callers crop a bw-wide margin. blurSize 1 gives r = 0 and a plain RGB copy.
            for (int y = r; y < src.Height - r; y++)
            {
                for (int x = r; x < src.Width - r; x++)
                {
                    // 近傍ピクセルの平均値を求める
                    int sumR = 0;
                    int sumG = 0;
                    int sumB = 0;
                    int count = 0;
                    for (int j = -r; j <= r; j++)
                    {
                        for (int i = -r; i <= r; i++)
                        {
                            // 色を取得して得られた値を合計する
                            Color c = src.GetPixel(x + i, y + j);
                            sumR += c.R;
                            sumG += c.G;
                            sumB += c.B;
                            // count ends at (2r+1)², for example 25 when blurSize is 5; integer
                            // division truncates the averages.
                            count++;
                        }
                    }

                    // 得られた合計値の平均値を出力先の画像に設定する
                    dst.SetPixel(x, y, Color.FromArgb(sumR / count, sumG / count, sumB / count));
                }
            }

            return dst;
        }




        // 画像の最適化
        public void Optimize()
        {

            //編集用画像セット
            Bitmap ebmp = new Bitmap(editPictureBox.Image);

            // 描画用ビットマップ作成
            Bitmap bmp = new Bitmap(complatePictureBox.Width, complatePictureBox.Height);
            // Scales the edit image into the preview box with high-quality bicubic filtering. It
            // skips a one-pixel edge on each side of the materialData.width × materialData.height
            // source area. The preview box must already hold an image, because the previous one is
            // disposed once the new one is in place.
            ebmp.SetResolution(96F, 96F);
            bmp.SetResolution(96F, 96F);

            // 読み込んだ画像をビットマップの大きさに拡大縮小して描画
            int mwidth = materialData.width;
            int mheight = materialData.height;

            Rectangle paint = new Rectangle(1, 1, mwidth-2, mheight-2);   //元画像
            Rectangle fram = new Rectangle(0, 0, complatePictureBox.Width, complatePictureBox.Height);  //変換後

            Graphics g = System.Drawing.Graphics.FromImage(bmp);

            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            // Source and destination rectangles are swapped relative to their names here: paint is
            // the source area and fram is the full destination box.
            g.DrawImage(ebmp, fram, paint, GraphicsUnit.Pixel);

            //画像の表示
            Image oldImage = complatePictureBox.Image;
            complatePictureBox.Image = bmp;    //プレビューに表示
            g.Dispose();
            ebmp.Dispose();

            //ビューワー用に作業画像表示
            viewPictureBox.BackgroundImage = complatePictureBox.Image;
            oldImage.Dispose();
        }










        //====================================================================================

        private void TransCheckBox_Click(object sender, EventArgs e)
        {
            // Checking enables the gradient option. Unchecking also clears and disables it and
            // puts the base image object from putPictureBox back into editPictureBox. Optimize
            // copies that image rather than disposing it.
            if(transCheckBox.Checked == true)
            {
                materialData.trans = true;
                gradeCheckBox.Enabled = true;
            }
            else
            {
                materialData.trans = false;

                gradeCheckBox.Checked = false;   //グラデーションも消去
                gradeCheckBox.Enabled = false;

                editPictureBox.Image = putPictureBox.Image;
                Optimize();

            }
        }

        /// <summary>
        /// Unchecking restores the base image from putPictureBox, which removes the brightness
        /// change and any other effect applied to the edit image.
        /// </summary>
        private void BrightCheckBox_Click(object sender, EventArgs e)
        {
            if (brightCheckBox.Checked == true)
            {
                materialData.bright = true;
            }
            else
            {
                materialData.bright = false;
                editPictureBox.Image = putPictureBox.Image;
                Optimize();
            }
        }
    }

}
