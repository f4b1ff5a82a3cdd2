/*
 * Event handlers that keep the shared materialData settings in step with the form's controls, and
 * that render, flip, rotate and save the preview bitmaps. Each colour spinner writes one byte
 * channel into materialData and then repaints its swatch panel from all three stored channels. The
 * gradient code shares the gradeType flag. A click flips the flag, then DrawGradeBox repaints the
 * selector image and DrawGradetion rebuilds tileBackPanel's background, which the edit-image save
 * reads when the gradient box is checked. Flip and rotate buttons redraw editPictureBox.Image and
 * then call Optimize, as does every size change of complatePictureBox. The three switch panels
 * step a 0–2 selection by which half is clicked and map it to a size value and an image.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Diagnostics;

namespace CreateMaterial
{
	/// <summary>
	/// Form1 の概要の説明です。
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region イベント定義
		/// <summary>
		/// 線の色 R要素の色を決定するンイベント
		/// </summary>
		private void LineRNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// The explicit decimal-to-byte cast throws OverflowException for values outside 0–255,
			// so the spinner's range must stay within a byte. The swatch is rebuilt from all three
			// stored channels, so changing one channel keeps the other two as last stored.
			materialData.lineColor_R = (byte)lineRNumericUpDown.Value;
			lineColorPanel.BackColor = Color.FromArgb(materialData.lineColor_R, materialData.lineColor_G, materialData.lineColor_B);
		}

		/// <summary>
		/// 線の色 G要素の色を決定するンイベント
		/// </summary>
		private void LineGNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Same pattern as the red channel: only the green byte changes, and the swatch is
			// recomposed from materialData rather than from the other spinners.
			materialData.lineColor_G = (byte)lineGNumericUpDown.Value;
			lineColorPanel.BackColor = Color.FromArgb(materialData.lineColor_R, materialData.lineColor_G, materialData.lineColor_B);
		}

		/// <summary>
		/// 線の色 B要素の色を決定するンイベント
		/// </summary>
		private void LineBNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			materialData.lineColor_B = (byte)lineBNumericUpDown.Value;
			lineColorPanel.BackColor = Color.FromArgb(materialData.lineColor_R, materialData.lineColor_G, materialData.lineColor_B);
		}
		
		/// <summary>
		/// 外彩の色 R要素の色を決定するンイベント
		/// </summary>
		private void OutLineRNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// The outline swatch follows the same rule as the line colour: store one channel, then
			// rebuild the opaque colour from the three stored bytes.
			materialData.outLineColor_R = (byte)outLineRNumericUpDown.Value;
			outLineColorPanel.BackColor = Color.FromArgb(materialData.outLineColor_R, materialData.outLineColor_G, materialData.outLineColor_B);
		}

		/// <summary>
		/// 外彩の色 G要素の色を決定するンイベント
		/// </summary>
		private void OutLineGNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			materialData.outLineColor_G = (byte)outLineGNumericUpDown.Value;
			outLineColorPanel.BackColor = Color.FromArgb(materialData.outLineColor_R, materialData.outLineColor_G, materialData.outLineColor_B);
		}

		/// <summary>
		/// 外彩の色 B要素の色を決定するンイベント
		/// </summary>
		private void OutLineBNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			materialData.outLineColor_B = (byte)outLineBNumericUpDown.Value;						
			outLineColorPanel.BackColor = Color.FromArgb(materialData.outLineColor_R, materialData.outLineColor_G, materialData.outLineColor_B);
		}

		/// <summary>
		/// 背景色 R要素の色を決定するンイベント
		/// </summary>
		private void BackRNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// Color.FromArgb with three channels always yields alpha 255. Editing any background
			// channel therefore makes backPanel opaque again even while backTransCheckBox is
			// checked; materialData.backColor_A itself is not touched here.
			materialData.backColor_R = (byte)backRNumericUpDown.Value;
			backPanel.BackColor = Color.FromArgb(materialData.backColor_R, materialData.backColor_G, materialData.backColor_B);
		}

		/// <summary>
		/// 背景色 G要素の色を決定するンイベント
		/// </summary>
		private void BackGNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			materialData.backColor_G = (byte)backGNumericUpDown.Value;
			backPanel.BackColor = Color.FromArgb(materialData.backColor_R, materialData.backColor_G, materialData.backColor_B);
		}

		/// <summary>
		/// 背景色 B要素の色を決定するンイベント
		/// </summary>
		private void BackBNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			materialData.backColor_B = (byte)backBNumericUpDown.Value;
			backPanel.BackColor = Color.FromArgb(materialData.backColor_R, materialData.backColor_G, materialData.backColor_B);
		}

		/// <summary>
		/// 1番目の色 R要素の色を決定するンイベント
		/// </summary>
		private void C1RNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// The first dot colour is stored per channel. The panel shows the combination of the
			// stored R, G and B, so it matches materialData even if a spinner was changed
			// elsewhere without raising its event.
			materialData.dot1Color_R = (byte)c1RNumericUpDown.Value;
			color1Panel.BackColor = Color.FromArgb(materialData.dot1Color_R, materialData.dot1Color_G, materialData.dot1Color_B);
		}

		/// <summary>
		/// 1番目の色 G要素の色を決定するンイベント
		/// </summary>
		private void C1GNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			materialData.dot1Color_G = (byte)c1GNumericUpDown.Value;
			color1Panel.BackColor = Color.FromArgb(materialData.dot1Color_R, materialData.dot1Color_G, materialData.dot1Color_B);
		}

		/// <summary>
		/// 1番目の色 B要素の色を決定するンイベント
		/// </summary>
		private void C1BNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			materialData.dot1Color_B = (byte)c1BNumericUpDown.Value;
			color1Panel.BackColor = Color.FromArgb(materialData.dot1Color_R, materialData.dot1Color_G, materialData.dot1Color_B);
		}

		/// <summary>
		/// 2番目の色 R要素の色を決定するンイベント
		/// </summary>
		private void C2RNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// The second dot colour follows the same store-then-recompose order as the first.
			materialData.dot2Color_R = (byte)c2RNumericUpDown.Value;
			color2Panel.BackColor = Color.FromArgb(materialData.dot2Color_R, materialData.dot2Color_G, materialData.dot2Color_B);
		}

		/// <summary>
		/// 2番目の色 G要素の色を決定するンイベント
		/// </summary>
		private void C2GNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			materialData.dot2Color_G = (byte)c2GNumericUpDown.Value;
			color2Panel.BackColor = Color.FromArgb(materialData.dot2Color_R, materialData.dot2Color_G, materialData.dot2Color_B);
		}

		/// <summary>
		/// 2番目の色 B要素の色を決定するンイベント
		/// </summary>
		private void C2BNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			materialData.dot2Color_B = (byte)c2BNumericUpDown.Value;
			color2Panel.BackColor = Color.FromArgb(materialData.dot2Color_R, materialData.dot2Color_G, materialData.dot2Color_B);
		}

		/// <summary>
		/// 3番目の色 R要素の色を決定するンイベント
		/// </summary>
		private void C3RNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// The third dot colour follows the same store-then-recompose order as the first.
			materialData.dot3Color_R = (byte)c3RNumericUpDown.Value;
			color3Panel.BackColor = Color.FromArgb(materialData.dot3Color_R, materialData.dot3Color_G, materialData.dot3Color_B);
		}

		/// <summary>
		/// 3番目の色 G要素の色を決定するンイベント
		/// </summary>
		private void C3GNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			materialData.dot3Color_G = (byte)c3GNumericUpDown.Value;
			color3Panel.BackColor = Color.FromArgb(materialData.dot3Color_R, materialData.dot3Color_G, materialData.dot3Color_B);
		}

		/// <summary>
		/// 3番目の色 B要素の色を決定するンイベント
		/// </summary>
		private void C3BNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			materialData.dot3Color_B = (byte)c3BNumericUpDown.Value;
			color3Panel.BackColor = Color.FromArgb(materialData.dot3Color_R, materialData.dot3Color_G, materialData.dot3Color_B);
		}

		/// <summary>
		/// 横線の本数を決定するンイベント
		/// </summary>
		private void HNumericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{
			// Only the count is stored; nothing is redrawn here, so the new value takes effect the
			// next time other code reads materialData.lineHCount.
			materialData.lineHCount = (int)this.hNumericUpDown1.Value;
		}

		/// <summary>
		/// 縦線の本数を決定するンイベント
		/// </summary>
		private void VNumericUpDown2_ValueChanged(object sender, EventArgs e)
		{
			// Like the horizontal count, this only records the value for later drawing code.
			materialData.lineVCount = (int)this.vNumericUpDown2.Value;
		}

		/// <summary>
		/// 画像サイズを決定するインベント
		/// </summary>
		private void ImgSizeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index i in 0..8 maps to a square of 32 + 16·i pixels, so index 2 gives 64×64 and
			// index 8 gives 160×160. Any other index, including -1 when nothing is selected,
			// leaves the current size unchanged. Changing Width and Height raises the box's
			// SizeChanged event, which runs Optimize.
			switch(imgSizeComboBox.SelectedIndex)
			{
				case 0:
					complatePictureBox.Width = 32;
					complatePictureBox.Height = 32;
					break;
				case 1:
					complatePictureBox.Width = 48;
					complatePictureBox.Height = 48;
					break;
				case 2:
					complatePictureBox.Width = 64;
					complatePictureBox.Height = 64;
					break;
				case 3:
					complatePictureBox.Width = 80;
					complatePictureBox.Height = 80;
					break;
				case 4:
					complatePictureBox.Width = 96;
					complatePictureBox.Height = 96;
					break;
				case 5:
					complatePictureBox.Width = 112;
					complatePictureBox.Height = 112;
					break;
				case 6:
					complatePictureBox.Width = 128;
					complatePictureBox.Height = 128;
					break;
				case 7:
					complatePictureBox.Width = 144;
					complatePictureBox.Height = 144;
					break;
				case 8:
					complatePictureBox.Width = 160;
					complatePictureBox.Height = 160;
					break;
			}

			// This re-centres the box horizontally on x = 340 and keeps its current Y. For a
			// 64-pixel box, setX = 340 - 32 = 308; for 160 pixels it is 260.
			int setX = 340 - (complatePictureBox.Width / 2);
			Point setPoint = new Point(setX, complatePictureBox.Location.Y);
			complatePictureBox.Location = setPoint;
		}
		/// <summary>
		/// フォームロード完了後発生するイベント
		/// </summary>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			//2重起動を防ぐ
			mutex = new Mutex(false, "CreateMaterial");
			// The named mutex is created without initial ownership and polled with a zero timeout.
			// If another process already holds it, WaitOne returns false at once and this form
			// closes. The mutex is kept in a field, so ownership lasts as long as the form.
			if(!mutex.WaitOne(0, false)){
				this.Close();
			}
		}
		/// <summary>
		/// 新規作成を押下した場合に発生するイベント
		/// </summary>
		private void 新規作成ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The transparency and brightness bars are reset and redrawn through their own draw
			// methods before the remaining defaults are written.
			transBarValue = 1.0f;
			this.DrawTransBar(transBarValue);

			brightBarValue = 0f;
			DrawBrightBar(brightBarValue);

			// outLineSize 1.0 and swellValue 0.2 equal case 0 of the outline and swell switch
			// handlers below, matching their selections reset to 0.
			blurBarValue = 1;
			gradeType = false;
			materialData.lineSelect = 0;
			materialData.lineSize = 0.1f;
			materialData.outLineSelect = 0;
			materialData.outLineSize = 1.0f;
			materialData.swellSelect = 0;
			materialData.swellValue = 0.2f;

			// Setting SelectedIndex to 2 raises ImgSizeComboBox_SelectedIndexChanged only when the
			// index actually changes. The explicit 64×64 that follows sets the size even when the
			// index was already 2 and no event fires.
			imgSizeComboBox.SelectedIndex = 2;
			complatePictureBox.Width = 64;
			complatePictureBox.Height = 64;
			spotCountNumeric.Value = 800;

			ratio1NumericUpDown.Value = 1;

			// Min and max are set in this order, and each setter runs its handler, which keeps max
			// ≥ min at every step. For example, from min 5 and max 8, min→1 leaves max at 8, then
			// max→1; neither handler needs to adjust the other.
			minRNumericUpDown.Value = 1;
			maxRNumericUpDown.Value = 1;
			
			// Each panel colour is set directly, then its spinners are set. A spinner whose value
			// differs raises its ValueChanged handler, which copies the byte into materialData and
			// repaints the same panel.
			backPanel.BackColor = Color.FromArgb(255, 255, 255);
			backRNumericUpDown.Value = 255;
			backGNumericUpDown.Value = 255;
			backBNumericUpDown.Value = 255;

			color1Panel.BackColor = Color.FromArgb(220, 220, 220);
			c1RNumericUpDown.Value = 220;
			c1GNumericUpDown.Value = 220;
			c1BNumericUpDown.Value = 220;

			color2Panel.BackColor = Color.FromArgb(169, 169, 169);
			c2RNumericUpDown.Value = 169;
			c2GNumericUpDown.Value = 169;
			c2BNumericUpDown.Value = 169;

			color3Panel.BackColor = Color.FromArgb(105, 105, 105);
			c3RNumericUpDown.Value = 105;
			c3GNumericUpDown.Value = 105;
			c3BNumericUpDown.Value = 105;

			lineColorPanel.BackColor = Color.FromArgb(192, 192, 192);
			lineRNumericUpDown.Value = 192;
			lineGNumericUpDown.Value = 192;
			lineBNumericUpDown.Value = 192;

			outLineColorPanel.BackColor = Color.FromArgb(0, 0, 0);
			outLineRNumericUpDown.Value = 0;
			outLineGNumericUpDown.Value = 0;
			outLineBNumericUpDown.Value = 0;

			// InitializeObject runs last, after every control and materialData field above has
			// been reset.
			this.InitializeObject();
		}

		/// <summary>
		/// 完成画像保存を押下した場合に発生するイベント
		/// </summary>
		private void 完成画像保存ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			//ダイアログを表示する
            DialogResult result = saveFileDialog.ShowDialog(); 

			//OKボタンがクリックされたとき、選択されたファイル名を表示する
			if (result == DialogResult.OK)
			{
				// The PNG is written from complatePictureBox.Image, so that image must exist
				// before this menu item is used; an empty name only shows a warning.
				if(saveFileDialog.FileName!="")
				{
					//保存する
					complatePictureBox.Image.Save(saveFileDialog.FileName,System.Drawing.Imaging.ImageFormat.Png); 
				}
				else
				{
					MessageBox.Show("画像ファイル名が入力されていません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// 編集表示画像保存を押下した場合に発生するイベント
		/// </summary>
		private void 編集表示画像保存ToolStripMenuItem1_Click(object sender, System.EventArgs e)
		{
			//ダイアログを表示する
            DialogResult result = saveFileDialog.ShowDialog(); 

			//OKボタンがクリックされたとき、選択されたファイル名を表示する
			if (result == DialogResult.OK)
			{
				// Same save path as the completed image, but the source is editPictureBox.Image,
				// which must be non-null.
				if(saveFileDialog.FileName!="")
				{
					//保存する
					editPictureBox.Image.Save(saveFileDialog.FileName,System.Drawing.Imaging.ImageFormat.Png); 
				}
				else
				{
					MessageBox.Show("画像ファイル名が入力されていません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// 編集画像保存を押下した場合に発生するイベント
		/// </summary>
		private void 編集画像保存ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			//
			//プレビューと同等の画像を作るとユーザーが意図した大きさにならない
			//プレビューには表示用に小さい画像が作られてあるのでその画像をつかって
			//プレビューと同等の画像を作る
			//

			//プレビューの画像から完成画像を取り出す
			int tileWidth  = this.complatePictureBox.Image.Width;
			// The tile step comes from the pixel size of the completed bitmap rather than from the
			// control, so copies are placed at multiples of the bitmap's own width and height.
			int tileHeight = this.complatePictureBox.Image.Height;

			//ダイアログを表示する
			DialogResult result = this.saveFileDialog.ShowDialog(); 
			//OKボタンがクリックされたとき、選択されたファイル名を表示する
			if (result == DialogResult.OK)
			{
				if(saveFileDialog.FileName!="")
				{
					//完成画像サイズが編集画像の半分より大きい場合
					//は描写処理しない
					if(this.complatePictureBox.Width > this.editPictureBox.Width / 2)
					{
						//描写しない
						this.complatePictureBox.Image.Save(saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Png); 
					    // When the completed box is wider than half the edit box, the single
					    // completed image is saved as is and the tiling below is skipped.
					    return;
					}

					//タイル化系分割数
					int divNum = (this.viewPictureBox.Width / this.complatePictureBox.Width) - 1;

					//保存する画像にグラデーションが選択されているかどうか
					if(this.gradeCheckBox.Checked)
					{
						// divNum is the number of whole tiles across viewPictureBox minus one, and
						// the loops run 0..divNum inclusive. A 256-wide view with a 64-wide tile
						// gives divNum = 3, so 4×4 copies land at offsets 0, 64, 128 and 192. With
						// the gradient on, the copies are drawn over a copy of tileBackPanel's
						// gradient background.
						Bitmap saveImage = new System.Drawing.Bitmap(this.tileBackPanel.BackgroundImage);
						Graphics saveGraph = System.Drawing.Graphics.FromImage(saveImage);
						for(int saveY = 0; saveY <= divNum; saveY++)
						{
							for(int saveX = 0; saveX <= divNum; saveX++)
							{
								// DrawImage(Image, int, int) draws at the image's physical size,
								// which depends on its resolution relative to the target bitmap.
								// Differing DPI values therefore change how large each copy
								// appears.
								saveGraph.DrawImage(this.viewPictureBox.BackgroundImage, tileWidth * (saveX), tileHeight * (saveY)); 
							}
						}

						saveImage.Save(saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Png); 

						// The Graphics is released before the bitmap it draws on, and both are
						// released only after the file is written.
						saveGraph.Dispose();
						saveImage.Dispose();
					}
					else
					{
						
						// Without the gradient, a blank bitmap the size of viewPictureBox, set to
						// 96 DPI, receives the same tiling. A new Bitmap starts fully transparent,
						// so areas the copies leave uncovered stay transparent in the PNG.
						Bitmap saveImage = new System.Drawing.Bitmap(viewPictureBox.Width, viewPictureBox.Height);
						saveImage.SetResolution(96f, 96f);
						Graphics saveGraph = System.Drawing.Graphics.FromImage(saveImage);
						for(int saveY = 0; saveY <= divNum; saveY++)
						{
							for(int saveX = 0; saveX <= divNum; saveX++)
							{
								saveGraph.DrawImage(this.viewPictureBox.BackgroundImage, tileWidth * (saveX), tileHeight * (saveY)); 
							}
						}

						saveImage.Save(saveFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Png); 

						saveGraph.Dispose();
						saveImage.Dispose();
					}
				}
				else
				{
					MessageBox.Show("画像ファイル名が入力されていません。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}
		/// <summary>
		/// 終了を押下した場合に発生するイベント
		/// </summary>
		private void 終了ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// Application.Exit asks every open form to close and ends the message loop rather than
			// closing only this form.
			Application.Exit();
		}
		/// <summary>
		/// アバウトを押下した場合に発生するイベント
		/// </summary>
		private void バージョン情報ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The about box is shown modally and blocks this form until the user closes it.
			AboutBox ab = new AboutBox();
			ab.ShowDialog();
		}

		/// <summary>
		/// 2色グラデーションスイッチを押したときのイベント
		/// </summary>
		private void SwitchPanel_Click(object sender, System.EventArgs e)
		{
			// The rectangle covers the whole selector picture box. Both branches flip gradeType
			// before calling DrawGradeBox because that method reads the flag. Image 1 is shown for
			// the split mode and image 0 for the plain one.
			Rectangle tileRect = new Rectangle(0, 0, this.gradePictureBox.Width, this.gradePictureBox.Height);

			//クリック ⇒グラデ種類選択のためのイベント
			if(this.gradeType == false)
			{
				this.gradeType = true;
  			    this.switchPanel.BackgroundImage = this.switchImageList.Images[1];
                this.DrawGradeBox(tileRect);
			}
            else
			{
				this.gradeType = false;
				this.switchPanel.BackgroundImage = this.switchImageList.Images[0];
                this.DrawGradeBox(tileRect);
			}			

			//同時にグラデーションのｺﾝﾄﾛｰﾙを行う
		    this.DrawGradetion();
		}
		/// <summary>
		/// グラデーション選択用スイッチ切り替えイベント
		/// </summary>
		private void GradeCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			//グラデーションを描写する
			if(this.gradeCheckBox.Checked)
			{
				// Checking the box rebuilds the gradient into tileBackPanel. Unchecking puts
				// editPictureBox's background image back in its place without redrawing anything.
				this.DrawGradetion();
			}
			else
			{
				this.tileBackPanel.BackgroundImage = this.editPictureBox.BackgroundImage;
			}
		}
		#endregion
		
		#region グラデーション関連メソッド
		/// <summary>
		/// グラデーションを描写する(線形グラデーションを品別に変更する場合)
		/// </summary>
		/// <remarks>
		/// ファイルセーブ処理とこの処理は重複する範囲がある(グラデーション処理部分．)
		/// </remarks>
		public void DrawGradetion()
		{
			// This builds a fresh bitmap the size of viewPictureBox, assigns it to tileBackPanel
			// and fills it with a two-colour linear gradient from gradeC1Panel to gradeC2Panel. It
			// does this whenever it is called, regardless of gradeCheckBox.
			Rectangle tileRect = new Rectangle(0, 0, this.viewPictureBox.Width, this.viewPictureBox.Height);

			//色
			Color color1 = this.gradeC1Panel.BackColor;
			Color color2 = this.gradeC2Panel.BackColor;

			//グラデーション方向
			LinearGradientMode  gradeMode = LinearGradientMode.Horizontal;

			//コントロールでグラデーション方向を選択している場合
			if(this.gradeType == true)
			{
				// Vertical applies only to this first fill. In split mode the branch below assigns
				// a second new bitmap, so the vertical fill is replaced before it is shown.
				gradeMode = LinearGradientMode.Vertical;
			}

			//グラデーションをかけるパネル
			Bitmap dispBitmap = new System.Drawing.Bitmap(this.viewPictureBox.Width, viewPictureBox.Height);
			dispBitmap.SetResolution(96f, 96f);
			this.tileBackPanel.BackgroundImage = dispBitmap;

			//ペイントクラスを作成
			System.Drawing.Drawing2D.LinearGradientBrush gradeBrush = new System.Drawing.Drawing2D.LinearGradientBrush(tileRect, color1, color2, gradeMode);

			//Graphics作成
			Graphics g = Graphics.FromImage(this.tileBackPanel.BackgroundImage );

			//Brushでこのオブジェクトを塗りつぶして表示させます。
			g.FillRectangle(gradeBrush, tileRect);
			
			//Graphicsを解放
			g.Dispose();

			
			//縦描写(選択しているかどうか)
			if(this.gradeType == true)
			{
				//設定
				tileRect = new Rectangle((this.viewPictureBox.Width/2), 0, (this.viewPictureBox.Width/2), this.viewPictureBox.Height);

				//色
				color1 = this.gradeC1Panel.BackColor;
				color2 = this.gradeC2Panel.BackColor;

				//グラデーション方向
				gradeMode = LinearGradientMode.Horizontal;

				//背景描写 
				dispBitmap = new System.Drawing.Bitmap(this.viewPictureBox.Width, this.viewPictureBox.Height);
				dispBitmap.SetResolution(96f, 96f);
				this.tileBackPanel.BackgroundImage = dispBitmap;

				//ペイントクラスを作成
				gradeBrush = new System.Drawing.Drawing2D.LinearGradientBrush(tileRect, color1, color2, gradeMode);

				//Graphics作成
				g = Graphics.FromImage(this.tileBackPanel.BackgroundImage );

				//Brushでこのオブジェクトを塗りつぶして表示させます。
				g.FillRectangle(gradeBrush, tileRect);

				// For a width of 256, the right half (x 128..255) fades color1→color2, and this
				// left rectangle (x 0..128, width 129) fades color2→color1. Both outer edges end
				// at color2 with color1 in the centre, and the extra column overlaps the seam.
				Rectangle setRect = new Rectangle(0, 0, this.viewPictureBox.Width / 2 + 1, this.viewPictureBox.Height);
				//ペイントクラスを作成
				System.Drawing.Drawing2D.LinearGradientBrush setBrush = new System.Drawing.Drawing2D.LinearGradientBrush(setRect, color2, color1, gradeMode);

				//Graphics作成
				g.Dispose();
				g = Graphics.FromImage(this.tileBackPanel.BackgroundImage );

				//Brushでこのオブジェクトを塗りつぶして表示させます。
				g.FillRectangle(setBrush, setRect);
				
				//Graphicsを解放
				g.Dispose();
			}
		}
		
		/// <summary>
		/// グラデーション選択ボタンに指定したグラデーションを描写する
		/// </summary>
		/// <param name="tileRect">グラデーションボタンの領域</param>
		/// <returns>ありません</returns>
		public void DrawGradeBox(Rectangle tileRect)
		{	
			//色
			Color color1 = this.gradeC1Panel.BackColor;
			// This draws onto a copy of the selector's current image, then swaps the copy in and
			// disposes the old image, so gradePictureBox.Image must be non-null on entry.
			Color color2 = this.gradeC2Panel.BackColor;
			
			//ペイントクラスを作成
			System.Drawing.Drawing2D.LinearGradientBrush gradeBrush = new System.Drawing.Drawing2D.LinearGradientBrush(tileRect, color1, color2, LinearGradientMode.Horizontal);

			//複写する
			Bitmap writbmp = new System.Drawing.Bitmap(this.gradePictureBox.Image );

			//Graphics作成
			Graphics g = Graphics.FromImage(writbmp );

			// Plain mode fills tileRect with color1→color2 left to right. Split mode uses two half
			// rectangles measured from x = 0 that overlap at the centre. For width 40, the left
			// covers 0..20 (width 21) and the right starts at 19 with width 21, giving a mirrored
			// strip with color2 at both ends.
			if(this.gradeType == false)
			{
       			//Brushでこのオブジェクトを塗りつぶして表示
       			g.FillRectangle(gradeBrush, tileRect);
			}
			else
			{				
				//同じ色(始点が異なるグラデーション)で塗りつぶし
				Rectangle tileRect1 = new Rectangle(0, 0, tileRect.Width/2 + 1, tileRect.Height);
				Rectangle tileRect2 = new Rectangle((tileRect.Width/2) - 1, 0, (tileRect.Width/2) + 1, tileRect.Height);

				//ペイントクラスを作成
				System.Drawing.Drawing2D.LinearGradientBrush gradeBrush1 = new System.Drawing.Drawing2D.LinearGradientBrush(tileRect1, color2, color1, LinearGradientMode.Horizontal);
				System.Drawing.Drawing2D.LinearGradientBrush gradeBrush2 = new System.Drawing.Drawing2D.LinearGradientBrush(tileRect2, color1, color2, LinearGradientMode.Horizontal);

				//Brushでこのオブジェクトを塗りつぶして表示
				g.FillRectangle(gradeBrush1, tileRect1);
				g.FillRectangle(gradeBrush2, tileRect2);
				gradeBrush1.Dispose();
				gradeBrush2.Dispose();
			}
			gradeBrush.Dispose();

			//画像を設定
			this.gradePictureBox.Image.Dispose();
			// The Graphics is released after the swap; it targets writbmp, not the image that was
			// just disposed.
			this.gradePictureBox.Image = writbmp;
		
			//Graphicsを解放
			g.Dispose();
		}

		#endregion
		
		#region グラデーション操作
		/// <summary>
		/// ﾊﾞﾘｴｰｼｮﾝｶﾗｰu201のボタンクリック時のイベント
		/// </summary>
		private void GradeC1Button_Click(object sender, System.EventArgs e)
		{
			//今選択されている色を選択させる
			this.colorDialog.Color = this.gradeC1Panel.BackColor;
			// The dialog is preset with the panel's colour and its result is not checked. If no
			// new colour is chosen, the same colour is written back.
			this.colorDialog.ShowDialog();
			this.gradeC1Panel.BackColor = this.colorDialog.Color;
			
			//グラデーションボックスへの表示
			Rectangle tileRect = new Rectangle(0, 0, this.gradePictureBox.Width,  this.gradePictureBox.Height);
			// The selector preview is redrawn before the full gradient so both use the new colour.
			// DrawGradetion then replaces tileBackPanel's background even when gradeCheckBox is
			// unchecked.
			this.DrawGradeBox(tileRect);

			//グラデーション作成
			this.DrawGradetion();
		}
		/// <summary>
		/// ﾊﾞﾘｴｰｼｮﾝｶﾗｰu202のボタンクリック時のイベント
		/// </summary>
		private void GradeC2Button_Click(object sender, System.EventArgs e)
		{
			//今選択されている色を選択させる
			this.colorDialog.Color = this.gradeC2Panel.BackColor;
			this.colorDialog.ShowDialog();
			this.gradeC2Panel.BackColor = this.colorDialog.Color;

			//グラデーションボックスへの表示
			Rectangle tileRect = new Rectangle(0, 0, this.gradePictureBox.Width,  this.gradePictureBox.Height);
			// Same sequence as the first colour button, applied to the second gradient colour.
			this.DrawGradeBox(tileRect);

			//グラデーション作成
			this.DrawGradetion();
		}

		private void StamenColorButton_Click(object sender, System.EventArgs e)
		{
			//今選択されている色を選択させる
			this.colorDialog.Color = this.stamenColorPanel.BackColor;
			this.colorDialog.ShowDialog();
			// The chosen colour lives only in the panel's BackColor; nothing is copied into
			// materialData here.
			this.stamenColorPanel.BackColor = this.colorDialog.Color;
		}

		private void StamenOutlineButton_Click(object sender, System.EventArgs e)
		{
			//今選択されている色を選択させる
			this.colorDialog.Color = this.stamenOutlinePanel.BackColor;
			this.colorDialog.ShowDialog();
			// As with the stamen colour, the outline colour is kept only on its panel.
			this.stamenOutlinePanel.BackColor = this.colorDialog.Color;
		}

		/// <summary>
		/// 図形サイズの最小値が変更されたときのイベント
		/// </summary>
		private void MinRNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			this.materialData.minR = (int)this.minRNumericUpDown.Value;
			if(this.materialData.minR - this.materialData.minR < 0)
			{
				this.materialData.maxR = this.materialData.minR; 
			}
			// This keeps minimum ≤ maximum by pushing the maximum spinner up. That assignment
			// raises MaxRNumericUpDown_ValueChanged, which stores the new maximum into
			// materialData.maxR. For example, raising min to 5 while max is 3 makes max 5.
			if(this.maxRNumericUpDown.Value < this.minRNumericUpDown.Value)
			{
				this.maxRNumericUpDown.Value = this.minRNumericUpDown.Value;
			}
		}

		/// <summary>
		/// 図形サイズの最大値が変更されたときのイベント
		/// </summary>
		private void MaxRNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			this.materialData.maxR = (int)this.maxRNumericUpDown.Value;
			if(this.materialData.minR - this.materialData.minR < 0)
			{
				this.materialData.minR = this.materialData.maxR; 
			}
			// Lowering the maximum below the minimum pulls the minimum spinner down, and its
			// handler stores minR. After one round the two values are equal, so the handlers stop
			// calling each other.
			if(this.maxRNumericUpDown.Value < this.minRNumericUpDown.Value)
			{
				this.minRNumericUpDown.Value = this.maxRNumericUpDown.Value;
			}
		}
		#endregion

		#region 図形よく作成
		/// <summary>
		/// 背景色透明 チェックボックスイベント
		/// </summary>
		private void BackTransCheckBox_Click(object sender, System.EventArgs e)
		{
			// The background alpha is stored as 0 or 255, and the panel's BackColor is rebuilt
			// with that alpha but the same RGB. When transparent, the completed picture box's
			// background image is placed on the panel.
			if(this.backTransCheckBox.Checked)
			{
				this.materialData.backColor_A = 0;
				this.backPanel.BackColor = Color.FromArgb(0, this.backPanel.BackColor.R, this.backPanel.BackColor.G, this.backPanel.BackColor.B);

				//完成画像を貼り付ける．
				this.backPanel.BackgroundImage = this.complatePictureBox.BackgroundImage;
			}
			else
			{
				this.materialData.backColor_A = 255;
				backPanel.BackColor = Color.FromArgb(255, this.backPanel.BackColor.R, this.backPanel.BackColor.G, this.backPanel.BackColor.B);
			}
		}
		/// <summary>
		/// 図形の形状を選択するListViewのクリックイベント
		/// </summary>
		private void ShapeListView_Click(object sender, System.EventArgs e)
		{
			//一つ前の選択状態を解除
			this.shapeListView.Items[this.materialData.shapeType].Checked = false;

			//選択要素フォーカスしている要素
			try
			{
				// The stored shapeType must be a valid item index for the uncheck step above. An
				// empty selection makes SelectedItems[0] throw, and the catch falls back to shape
				// 0.
				this.materialData.shapeType = this.shapeListView.SelectedItems[0].Index;	
			}
			catch
			{
				this.materialData.shapeType = 0;
			}
			
			this.shapeListView.Items[this.materialData.shapeType].Checked = true;

			//対応ビュー
			if(this.materialData.shapeType > 12 && this.materialData.shapeType < 17)
			{
				// Shape indices 13 to 16 show the assistant panel; every other index hides it.
				this.asistansPanel.Visible = true;
			}
			else
			{
				this.asistansPanel.Visible = false;
			}
		}
		#endregion

		#region 図形さかい作成
		private void PetalNumericUpDown_ValueChanged(object sender, System.EventArgs e)
		{
			// The petal count is stored as an int for the drawing code and nothing is redrawn
			// here.
			this.materialData.petal = (int) this.petalNumericUpDown.Value;
		}

		private void OutLineCheckBox_Click(object sender, System.EventArgs e)
		{
			//チェックボックスにチェックが入っていた場合実施
			if(this.outLineCheckBox.Checked)
			{
				// materialData.outLineCheck mirrors the checkbox's state after the click.
				this.materialData.outLineCheck = true;
			}
			else
			{
				this.materialData.outLineCheck = false;
			}
		}
		#endregion

		#region ヘルプ
		private void 取扱説明書ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// A bare file name is resolved against the current working directory. The document
			// opens with whatever program is associated with its extension, and the call throws if
			// it cannot be started.
			Process.Start("斑模様作成取扱説明書.pdf");
		}
		#endregion
	
		#region 独自設定
		private void ComplatePictureBox_SizeChanged(object sender, System.EventArgs e)
		{
			// Every size change of the completed box runs Optimize. This includes changes from the
			// size combo box and from the new-document reset, and setting Width then Height can
			// run it twice.
			this.Optimize();
		}
		#endregion
		#region 画像回転
		/// <summary>
		/// DrawImage with three points maps the source's upper-left, upper-right and lower-left
		/// corners, in that order. Here they go to (W,0), (0,0) and (W,H), which mirrors the image
		/// left to right. The corners come from the control's Width and Height.
		/// </summary>
		private void LRButton_Click(object sender, System.EventArgs e)
		{
			//画像を左右反転させる
			//システムイメージデータ
			System.Drawing.Size _dataSize = new Size(this.editPictureBox.Width, this.editPictureBox.Height);

			//ビットマップ情報取得
			Bitmap _dispBitmap = new System.Drawing.Bitmap(this.editPictureBox.Image);

			//プロットする座標生成
			Point[] points = new Point[] {
				new Point(_dataSize.Width, 0),
				new Point(0, 0),
				new Point(_dataSize.Width, _dataSize.Height)
			};
			
			//ビットマップ変更用
			Graphics g = Graphics.FromImage(_dispBitmap);
			
			//ビットマップ再描写
			g.DrawImage(this.editPictureBox.Image, points);

			// Optimize runs after the swap, so it works with the flipped image.
			this.editPictureBox.Image = _dispBitmap;

			g.Dispose();

			this.Optimize();
		}

		/// <summary>
		/// The corners map to (0,H), (W,H) and (0,0), so the top edge lands at the bottom and the
		/// image flips vertically.
		/// </summary>
		private void UDButton_Click(object sender, System.EventArgs e)
		{
			//画像を上下反転させる
			//システムイメージデータ
			System.Drawing.Size _dataSize = new Size(this.editPictureBox.Width, this.editPictureBox.Height);

			//ビットマップ情報取得
			Bitmap _dispBitmap = new System.Drawing.Bitmap(this.editPictureBox.Image);

			//プロットする座標生成
			Point[] points = new Point[] {
				new Point(0, _dataSize.Height),
				new Point(_dataSize.Width, _dataSize.Height),
				new Point(0, 0)
			};
			
			//ビットマップ変更用
			Graphics g = Graphics.FromImage(_dispBitmap);
			
			//ビットマップ再描写
			g.DrawImage(this.editPictureBox.Image, points);

			this.editPictureBox.Image = _dispBitmap;

			g.Dispose();

			this.Optimize();
		}

		/// <summary>
		/// The source's upper-left goes to (0,H), upper-right to (0,0) and lower-left to (W,H),
		/// which turns the image 90 degrees counter-clockwise. For a non-square control the image
		/// is also stretched to fit.
		/// </summary>
		private void L90Button_Click(object sender, System.EventArgs e)
		{
			//画像を左90度回転させる
			//システムイメージデータ
			System.Drawing.Size _dataSize = new Size(this.editPictureBox.Width, this.editPictureBox.Height);

			//ビットマップ情報取得
			Bitmap _dispBitmap = new System.Drawing.Bitmap(this.editPictureBox.Image);

			//プロットする座標生成
			Point[] points = new Point[] {
				new Point(0, _dataSize.Height),
				new Point(0, 0),
				new Point(_dataSize.Width, _dataSize.Height)
			};
			
			//ビットマップ変更用
			Graphics g = Graphics.FromImage(_dispBitmap);
			
			//ビットマップ再描写
			g.DrawImage(this.editPictureBox.Image, points);

			this.editPictureBox.Image = _dispBitmap;

			g.Dispose();

			this.Optimize();
		}

		/// <summary>
		/// The source's upper-left goes to (W,0), upper-right to (W,H) and lower-left to (0,0),
		/// which turns the image 90 degrees clockwise.
		/// </summary>
		private void R90Button_Click(object sender, System.EventArgs e)
		{
			//画像を右90度回転させる
			//システムイメージデータ
			System.Drawing.Size _dataSize = new Size(this.editPictureBox.Width, this.editPictureBox.Height);

			//ビットマップ情報取得
			Bitmap _dispBitmap = new System.Drawing.Bitmap(this.editPictureBox.Image);

			//プロットする座標生成
			Point[] points = new Point[] {
				new Point(_dataSize.Width, 0),
				new Point(_dataSize.Width, _dataSize.Height),
				new Point(0, 0)
			};
			
			//ビットマップ変更用
			Graphics g = Graphics.FromImage(_dispBitmap);
			
			//ビットマップ再描写
			g.DrawImage(this.editPictureBox.Image, points);

			this.editPictureBox.Image = _dispBitmap;

			g.Dispose();

			this.Optimize();
		}
		#endregion
		#region 角度指定
		private void AngleNumeric_ValueChanged(object sender, System.EventArgs e)
		{
			// The spinner value is truncated to an int and stored; no redraw follows.
			this.materialData.angle = (int)angleNumeric.Value;
		}
		
		private void LimitAngleNumeric_ValueChanged(object sender, System.EventArgs e)
		{
			// The limit angle is stored the same way, independently of the angle-area flag.
			this.materialData.limitAngle = (int)limitAngleNumeric.Value;
		}
		
		private void AngleAreaCheckBox_Click(object sender, System.EventArgs e)
		{
			// The stored flag is toggled rather than the checkbox state being read, and the
			// checkbox is then forced to match, so materialData.angleAreaCheck decides. Switching
			// it off also re-reads the angle from its spinner.
			if(!this.materialData.angleAreaCheck)
			{
				this.materialData.angleAreaCheck = true;
				this.angleAreaCheckBox.Checked = true;
			}
			else
			{
				this.materialData.angleAreaCheck = false;
				this.angleAreaCheckBox.Checked = false;
				this.materialData.angle = (int)angleNumeric.Value;
			}
		}
		#endregion
		#region 子画面移動
		/// <summary>
		/// 補助画面の移動 MouseDonwイベント
		/// </summary>
		private void MovePLabel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Capture is taken and released on the assistant panel. Then WM_SYSCOMMAND with the
			// given command value is sent to the panel's own handle while the mouse button is
			// still down.
			SetCapture(this.asistansPanel.Handle);
			ReleaseCapture();
            
			SendMessage(this.asistansPanel.Handle, WM_SYSCOMMAND, 0xF012 , 0);
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			//補助画面を消す
			this.asistansPanel.Visible = false;
		}
		#endregion
		#region 効果線色選択切り替えスイッチ
		/// <summary>
		/// A click on the right half (e.X ≥ Width/2) steps outLineSelect up, and the left half
		/// steps it down, clamped to 0–2. For width 40, a click at x 25 from step 1 gives step 2
		/// and size 3.0, and a further right click stays at 2. Step n shows switchImageList image
		/// n+2.
		/// </summary>
		private void Switch3Panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//減加算用変数
			int selectValue = e.X;
			int plusValue = this.switch3Panel.Width / 2;

			//加算部分
			if(selectValue >= plusValue)
			{
				this.materialData.outLineSelect = this.materialData.outLineSelect + 1;
			}
			else
			{
				this.materialData.outLineSelect = this.materialData.outLineSelect - 1;
			}

			//加算時の補正
			if(this.materialData.outLineSelect > 2)
			{
				this.materialData.outLineSelect = 2;
			}

			//抑制時の補正
			if(this.materialData.outLineSelect < 0)
			{
				this.materialData.outLineSelect = 0;
			}

			//選択されているオブジェクトの決定
			switch(this.materialData.outLineSelect)
			{
				case 0:
					this.materialData.outLineSize = 1.0f;
					this.switch3Panel.BackgroundImage = this.switchImageList.Images[2];
					break;
				case 1:
					this.materialData.outLineSize = 2.0f;
					this.switch3Panel.BackgroundImage = this.switchImageList.Images[3];
					break;
				case 2:
					this.materialData.outLineSize = 3.0f;
					this.switch3Panel.BackgroundImage = this.switchImageList.Images[4];
					break;
			}
		}
		#endregion

		#region 線効果線色選択切り替えスイッチ
		/// <summary>
		/// This uses the same half-click stepping and clamping as the outline switch. Steps 0, 1
		/// and 2 set lineSize to 3, 5 and 7 and show images 2, 3 and 4.
		/// </summary>
		private void Switch2Panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//減加算用変数
			int selectValue = e.X;
			int plusValue = this.switch2Panel.Width / 2;

			//加算部分
			if(selectValue >= plusValue)
			{
				this.materialData.lineSelect = this.materialData.lineSelect + 1;
			}
			else
			{
				this.materialData.lineSelect = this.materialData.lineSelect - 1;
			}

			//加算時の補正
			if(this.materialData.lineSelect > 2)
			{
				this.materialData.lineSelect = 2;
			}

			//抑制時の補正
			if(this.materialData.lineSelect < 0)
			{
				this.materialData.lineSelect = 0;
			}

			//選択されているオブジェクトの決定
			switch(this.materialData.lineSelect)
			{
				case 0:
					this.materialData.lineSize = 3.0f;
					this.switch2Panel.BackgroundImage = this.switchImageList.Images[2];
					break;
				case 1:
					this.materialData.lineSize = 5.0f;
					this.switch2Panel.BackgroundImage = this.switchImageList.Images[3];
					break;
				case 2:
					this.materialData.lineSize = 7.0f;
					this.switch2Panel.BackgroundImage = this.switchImageList.Images[4];
					break;
			}
		}
		#endregion

		#region 拡大効果選択切り替えスイッチ
		/// <summary>
		/// This uses the same stepping again, for the swell amount. Steps 0, 1 and 2 set swellValue
		/// to 0.2, 0.5 and 0.8.
		/// </summary>
		private void Switch4Panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//減加算用変数
			int selectValue = e.X;
			int plusValue = this.switch4Panel.Width / 2;

			//加算部分
			if(selectValue >= plusValue)
			{
				this.materialData.swellSelect = this.materialData.swellSelect + 1;
			}
			else
			{
				this.materialData.swellSelect = this.materialData.swellSelect - 1;
			}

			//加算時の補正
			if(this.materialData.swellSelect > 2)
			{
				this.materialData.swellSelect = 2;
			}

			//抑制時の補正
			if(this.materialData.swellSelect < 0)
			{
				this.materialData.swellSelect = 0;
			}

			//選択されているオブジェクトの決定
			switch(this.materialData.swellSelect)
			{
				case 0:
					this.materialData.swellValue = 0.2f;
					this.switch4Panel.BackgroundImage = this.switchImageList.Images[2];
					break;
				case 1:
					this.materialData.swellValue = 0.5f;
					this.switch4Panel.BackgroundImage = this.switchImageList.Images[3];
					break;
				case 2:
					this.materialData.swellValue = 0.8f;
					this.switch4Panel.BackgroundImage = this.switchImageList.Images[4];
					break;
			}
		}
		#endregion

		private void 補助設定表示ToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The menu item shows the assistant panel regardless of the selected shape; the shape
			// list click may hide it again.
			this.asistansPanel.Visible = true;
		}

		/// <summary>
		/// 使用されているリソースを解放します。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only when called with disposing true and the container
			// exists. base.Dispose runs in both cases so the form's own resources are released.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
