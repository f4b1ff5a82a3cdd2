/*
 * Builds a Windows Forms editor that renders a mottled dot texture and lets the user tune it with
 * colour panels, spinners and custom slider bars. The constructor runs a fixed sequence: designer
 * controls are created, InitializeData copies their current values into the materialData struct,
 * InitializeObject allocates the preview bitmaps, sets control defaults and paints the slider
 * gauges, and DrawMaterial renders the texture. DrawMaterial takes most of its settings from
 * materialData and from the transBarValue, brightBarValue and blurBarValue fields, so a control
 * change must reach those before a redraw. Rendering passes one working bitmap through dot
 * generation, optional grid lines, blur, brightness and fade, then shows the result in
 * editPictureBox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Resources;

namespace CreateMaterial
{
    public partial class Form1 : Form
    {
        //  ドラッグ移動よう
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessageGetTextLength(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Second binding of the same SendMessage export, this one with int parameters, suited to
        /// sending WM_SYSCOMMAND with SC_MOVE as declared below.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam, int lParam);
        /// <summary>
        /// Win32 SetCapture routes all mouse input to the given window, and ReleaseCapture below
        /// ends that capture for the calling thread.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetCapture")]
        public static extern bool SetCapture(IntPtr hWnd);
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();
        /// <summary>
        /// Win32 WM_SYSCOMMAND message id; sent with SC_MOVE as wParam, it asks Windows to start
        /// moving the window as the system menu's Move command does.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MOVE = 0xf010;

        /// <summary>
        /// Holds every texture setting in one place; it is a value type, so it must be changed
        /// through the materialData field itself, because a copy held in a local would not carry
        /// changes back.
        /// </summary>
        struct MaterialData
        {
            /// <summary>
            /// Canvas size in pixels, taken from editPictureBox in InitializeData and passed to
            /// CreateMottled3Color by DrawMaterial.
            /// </summary>
            public int width;
            public int height;
            /// <summary>
            /// Lower and upper bounds handed to CreateMottled3Color together with spotCountMax;
            /// both start at the spinner values read in InitializeData.
            /// </summary>
            public int minR;
            public int maxR;
            public int angle;          // ドット回転角度
            public int limitAngle;      // ドット配置角度の制限値
            public bool angleAreaCheck; // ドット配置角度の制限あり
            public float dotRatio;      // 縦横比
            public int dotLength;       // 大模様の長さ
            public int spotCountMax;    // 色変え最大数
            public bool bokasi;
            public bool trans;
            public bool bright;
            public bool deltaDot;           // 大模様用の正多角形の頂点をランダム変化させる  
            public int shapeType;   // ドットの形
                                    // 背景
            public byte backColor_A;
            public byte backColor_R;
            public byte backColor_G;
            public byte backColor_B;
            // ドット１色目
            public byte dot1Color_R;
            public byte dot1Color_G;
            public byte dot1Color_B;
            /// <summary>
            /// SelectedIndex of quant1ComboBox, so it is -1 if the combo had no selection when
            /// read; dot2Quant and dot3Quant follow the same rule.
            /// </summary>
            public int dot1Quant;
            // ドット２色目
            public byte dot2Color_R;
            public byte dot2Color_G;
            public byte dot2Color_B;
            public int dot2Quant;
            // ドット３色目
            public byte dot3Color_R;
            public byte dot3Color_G;
            public byte dot3Color_B;
            public int dot3Quant;
            // 線
            public int lineSelect;
            /// <summary>
            /// Pen width for the grid lines drawn in DrawMaterial; InitializeData starts it at
            /// 0.1f.
            /// </summary>
            public float lineSize;
            public byte lineColor_R;
            public byte lineColor_G;
            public byte lineColor_B;
            /// <summary>
            /// Numbers of horizontal and vertical grid lines; DrawMaterial draws lines only for 1
            /// to 4, and any other value draws none in that direction.
            /// </summary>
            public int lineHCount;
            public int lineVCount;
            // 縁取り
            public bool outLineCheck;
            public float outLineSize;
            public int outLineSelect;
            public byte outLineColor_R;
            public byte outLineColor_G;
            public byte outLineColor_B;
            // ドットのふくらみ
            public int swellSelect;
            public float swellValue;
            // 花びら
            public int petal;
            // 雄しべ
            public bool stamenCheck;
            public byte stamenColor_A;
            public byte stamenColor_R;
            public byte stamenColor_G;
            public byte stamenColor_B;
            public byte stamenOutline_A;
            public byte stamenOutline_R;
            public byte stamenOutline_G;
            public byte stamenOutline_B;

        }

        /// <summary>
        /// The single settings instance that DrawMaterial reads; because it is a field, assignments
        /// such as materialData.width = ... write straight into it.
        /// </summary>
        MaterialData materialData = new MaterialData();

        int selectA;    // 大模様A
        int selectB;    // 大模様B
        int selectC;    // 大模様C
        int selectSet;  // ドット配置　　1:縦配置　2:横配置　1:密生、　2:粗、　3:疎

        int firstLength; // 雲形定規で最初に作成した模様のサイズ(後で計算に使うため記憶）

        /// <summary>
        /// Value passed to FadeImage when materialData.trans is set; InitializeObject draws the
        /// opacity bar only while it is above 0.
        /// </summary>
        float transBarValue = 1.0f;
        /// <summary>
        /// Value passed to AdjustBrightness when materialData.bright is set.
        /// </summary>
        float brightBarValue = 0.0f;
        /// <summary>
        /// Value passed to BoxBlur; DrawMaterial also insets the blurred copy by half of it, and
        /// InitializeObject shows (value - 1) / 2 on the blur bar, so the default 1 maps to
        /// position 0.
        /// </summary>
        int blurBarValue = 1;

        bool gradeType = false;

        /// <summary>
        /// Edit area size, captured from editPictureBox in InitializeObject.
        /// </summary>
        Size editSize;
        Mutex mutex;

        // デザイナ作成
        private System.Windows.Forms.PictureBox editPictureBox;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.Panel backPanel;
        private System.Windows.Forms.PictureBox viewPictureBox;
        private System.Windows.Forms.Panel color1Panel;
        private System.Windows.Forms.Panel color2Panel;
        private System.Windows.Forms.Panel color3Panel;
        private System.Windows.Forms.Button backColorButton;
        private System.Windows.Forms.Button color1Button;
        private System.Windows.Forms.Button color2Button;
        private System.Windows.Forms.Button color3Button;
        private System.Windows.Forms.NumericUpDown minRNumericUpDown;
        private System.Windows.Forms.NumericUpDown maxRNumericUpDown;
        private System.Windows.Forms.ComboBox quant1ComboBox;
        private System.Windows.Forms.ComboBox quant2ComboBox;
        private System.Windows.Forms.ComboBox quant3ComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown ratio1NumericUpDown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown spotCountNumeric;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem ファイルToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ヘルプToolStripMenuItem;
        private System.Windows.Forms.Label transPercentLabel;
        private Panel tileBackPanel;
        private Button makeButton;
        private Label label5;
        private CheckBox blurCheckBox;
        private PictureBox complatePictureBox;
        private Panel panel1;
        private CheckBox transCheckBox;
        private Label label6;
        private Label label7;
        private Label label8;
        private PictureBox putPictureBox;
        private CheckBox brightCheckBox;
        private Label brightPercentLabel;
        private Panel brightBarPanel;
        private Button brightLeftButton;
        private Button brightRightButton;
        private PictureBox brightBarPictureBox;
        private Label brightScaleLabel;
        private Panel transPanel;
        private Button transLeftButton;
        private Button transRightButton;
        private PictureBox transBarPictureBox;
        private Label transScaleLabel;
        private NumericUpDown backGNumericUpDown;
        private NumericUpDown backRNumericUpDown;
        private NumericUpDown backBNumericUpDown;
        private NumericUpDown c1GNumericUpDown;
        private NumericUpDown c1RNumericUpDown;
        private NumericUpDown c1BNumericUpDown;
        private NumericUpDown c2GNumericUpDown;
        private NumericUpDown c2RNumericUpDown;
        private NumericUpDown c2BNumericUpDown;
        private NumericUpDown c3GNumericUpDown;
        private NumericUpDown c3RNumericUpDown;
        private NumericUpDown c3BNumericUpDown;
        private ComboBox imgSizeComboBox;
        private ToolStripMenuItem 新規作成ToolStripMenuItem;
        private ToolStripMenuItem 完成画像保存ToolStripMenuItem;
        private ToolStripMenuItem 編集画像保存ToolStripMenuItem;
        private ToolStripMenuItem 終了ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem 取扱説明書ToolStripMenuItem;
        private ToolStripMenuItem バージョン情報ToolStripMenuItem;
        private SaveFileDialog saveFileDialog;
        private Panel gradeC2Panel;
        private Panel gradeC1Panel;
        private PictureBox gradePictureBox;
        private Button gradeC2Button;
        private Button gradeC1Button;
        private Panel switchPanel;
        private ImageList switchImageList;
        private CheckBox gradeCheckBox;
        private NumericUpDown hNumericUpDown1;
        private NumericUpDown vNumericUpDown2;
        private Label label10;
        private Label label11;
        private Panel lineColorPanel;
        private Button lineColorButton;
        private NumericUpDown lineGNumericUpDown;
        private NumericUpDown lineRNumericUpDown;
        private NumericUpDown lineBNumericUpDown;
        private Panel switch2Panel;
        private CheckBox outLineCheckBox;
        private Panel panel2;
        private NumericUpDown outLineGNumericUpDown;
        private NumericUpDown outLineRNumericUpDown;
        private NumericUpDown outLineBNumericUpDown;
        private Panel outLineColorPanel;
        private Button outLineButton;
        private Label label9;
        private Label label12;
        private Panel switch3Panel;
        private CheckBox backTransCheckBox;
        private Label label13;
        private NumericUpDown longNumericUpDown;
        private ListView shapeListView;
        private ImageList shapeImageList;
        private ToolStripMenuItem 編集表示画像保存ToolStripMenuItem1;
        private Panel switch4Panel;
        private NumericUpDown petalNumericUpDown;
        private Label label14;
        private Label label16;
        private Label label15;
        private ToolTip toolTip;
        private Panel blurBarPanel;
        private Button blurLeftButton;
        private Button blurRightButton;
        private PictureBox blurBarPictureBox;
        private Label blurScaleLabel;
        private Button R90Button;
        private Button L90Button;
        private Button UDButton;
        private Button LRButton;
        private Panel panel5;
        private NumericUpDown limitAngleNumeric;
        private NumericUpDown angleNumeric;
        private CheckBox angleAreaCheckBox;
        private Label label18;
        private Label label19;
        private Button stamenOutlineButton;
        private Button stamenColorButton;
        private Panel stamenOutlinePanel;
        private Panel stamenColorPanel;
        private Panel asistansPanel;
        private Label label17;
        private Label movePLabel;
        private Button button1;
        private ToolStripMenuItem 表示ToolStripMenuItem;
        private ToolStripMenuItem 補助設定表示ToolStripMenuItem;
        private IContainer components = null;

        /// <summary>
        /// The order matters: InitializeData and InitializeObject touch designer controls that
        /// exist only after InitializeComponent, and DrawMaterial needs materialData filled and the
        /// preview bitmaps in place before it renders.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            InitializeData();
            InitializeObject();
            DrawMaterial();
        }

        /// <summary>
        /// Fills materialData from the controls as they stand now, before InitializeObject assigns
        /// its defaults, so colours and spinner values read here are the designer values unless
        /// control change handlers copy the later ones in.
        /// </summary>
        public void InitializeData()
        {
            // Canvas size equals the edit picture box, so the rendered texture matches that box
            // pixel for pixel.
            materialData.width = editPictureBox.Width;
            materialData.height = editPictureBox.Height;
            materialData.minR = (int)minRNumericUpDown.Value;
            materialData.maxR = (int)maxRNumericUpDown.Value;


            // Angle, flag and shape settings are reset to fixed defaults rather than read from
            // controls.
            materialData.angle = 0;
            materialData.limitAngle = 0;
            materialData.angleAreaCheck = false;
            materialData.dotRatio = (float)ratio1NumericUpDown.Value;
            materialData.dotLength = (int)longNumericUpDown.Value;
            materialData.spotCountMax = (int)spotCountNumeric.Value;
            materialData.bokasi = false;
            materialData.trans = false;
            materialData.bright = false;
            materialData.deltaDot = false;
            materialData.shapeType = 0;
            // 背景色
            materialData.backColor_A = backPanel.BackColor.A;
            materialData.backColor_R = backPanel.BackColor.R;
            materialData.backColor_G = backPanel.BackColor.G;
            materialData.backColor_B = backPanel.BackColor.B;
            // ドット１色目
            materialData.dot1Color_R = color1Panel.BackColor.R;
            materialData.dot1Color_G = color1Panel.BackColor.G;
            materialData.dot1Color_B = color1Panel.BackColor.B;
            materialData.dot1Quant = quant1ComboBox.SelectedIndex;
            // ドット２色目
            materialData.dot2Color_R = color2Panel.BackColor.R;
            materialData.dot2Color_G = color2Panel.BackColor.G;
            materialData.dot2Color_B = color2Panel.BackColor.B;
            materialData.dot2Quant = quant2ComboBox.SelectedIndex;
            // ドット３色目
            materialData.dot3Color_R = color3Panel.BackColor.R;
            materialData.dot3Color_G = color3Panel.BackColor.G;
            materialData.dot3Color_B = color3Panel.BackColor.B;
            materialData.dot3Quant = quant3ComboBox.SelectedIndex;

            // 線
            materialData.lineSelect = 0;
            materialData.lineSize = 0.1f;
            materialData.lineColor_R = lineColorPanel.BackColor.R;
            materialData.lineColor_G = lineColorPanel.BackColor.G;
            materialData.lineColor_B = lineColorPanel.BackColor.B;
            materialData.lineHCount = 0;
            materialData.lineVCount = 0;
            // 縁取り
            materialData.outLineCheck = false;
            materialData.outLineSize = 1.0f;
            // ドットのふくらみ
            materialData.swellSelect = 0;
            materialData.swellValue = 0.2f;

            // 花びら
            materialData.petal = 8;

            selectA = 1;    // 大模様A
            selectB = 1;    // 大模様B
            selectC = 1;    // 大模様C
            selectSet = 111;  // ドット配置

            // InitializeObject assigns the same index again; WinForms raises SelectedIndexChanged
            // only when the index actually changes, so the second assignment does not raise it
            // again.
            imgSizeComboBox.SelectedIndex = 2; // 完成画像　サイズ指定

            // Gradient preview bitmap sized to gradePictureBox and stamped with this form's screen
            // DPI; the temporary Graphics is disposed at once because only its DpiX and DpiY are
            // needed.
            Bitmap bitmap = new Bitmap(gradePictureBox.Width, gradePictureBox.Height);
            Graphics g = this.CreateGraphics();
            bitmap.SetResolution(g.DpiX, g.DpiY);
            g.Dispose();
            gradePictureBox.Image = bitmap;
        }

        /// <summary>
        /// Allocates the preview bitmaps, pushes default values into the controls and paints the
        /// three slider gauges (opacity, brightness, blur) with their arrow buttons and tick
        /// scales.
        /// </summary>
        public void InitializeObject()
        {
            editSize = new Size(editPictureBox.Width, editPictureBox.Height);
            //---- ビットマップの作成
            Bitmap bitmap = new Bitmap(editPictureBox.Width, editPictureBox.Height);
            // Fixing 96 DPI keeps GDI+ from rescaling the bitmap by resolution when it is drawn at
            // a point rather than into a given rectangle.
            bitmap.SetResolution(96f, 96f);
            // One Bitmap object backs the edit box and both images of the view box, so drawing
            // into it shows in all three until DrawMaterial gives editPictureBox a new bitmap.
            editPictureBox.Image = bitmap;
            viewPictureBox.Image = bitmap;
            viewPictureBox.BackgroundImage = bitmap;
            Bitmap bitmap2 = new Bitmap(complatePictureBox.Width, complatePictureBox.Height);
            bitmap2.SetResolution(96f, 96f);
            complatePictureBox.Image = bitmap2;

            //---- 初期値設定
            // 仕方無いので、コントロールで初期化を行う(PaintとSelectedをどちらも実行する)
            // 色
            lineColorPanel.BackColor = Color.Silver;
            outLineColorPanel.BackColor = Color.Black;
            backPanel.BackColor = Color.White;
            color1Panel.BackColor = Color.Gainsboro;
            color2Panel.BackColor = Color.DarkGray;
            color3Panel.BackColor = Color.DimGray;
            // 線
            lineRNumericUpDown.Value = lineColorPanel.BackColor.R;
            lineGNumericUpDown.Value = lineColorPanel.BackColor.G;
            lineBNumericUpDown.Value = lineColorPanel.BackColor.B;
            // 縁取り
            outLineRNumericUpDown.Value = outLineColorPanel.BackColor.R;
            outLineGNumericUpDown.Value = outLineColorPanel.BackColor.G;
            outLineBNumericUpDown.Value = outLineColorPanel.BackColor.B;
            // 配色
            backRNumericUpDown.Value = backPanel.BackColor.R;
            backGNumericUpDown.Value = backPanel.BackColor.G;
            backBNumericUpDown.Value = backPanel.BackColor.B;
            c1RNumericUpDown.Value = color1Panel.BackColor.R;
            c1GNumericUpDown.Value = color1Panel.BackColor.G;
            c1BNumericUpDown.Value = color1Panel.BackColor.B;
            c2RNumericUpDown.Value = color2Panel.BackColor.R;
            c2GNumericUpDown.Value = color2Panel.BackColor.G;
            c2BNumericUpDown.Value = color2Panel.BackColor.B;
            c3RNumericUpDown.Value = color3Panel.BackColor.R;
            c3GNumericUpDown.Value = color3Panel.BackColor.G;
            c3BNumericUpDown.Value = color3Panel.BackColor.B;
            // NumericUpDown throws ArgumentOutOfRangeException for a Value outside
            // Minimum..Maximum, so these literal defaults must stay inside the designer ranges.
            spotCountNumeric.Value = new decimal(800);
            // 花びら数
            petalNumericUpDown.Value = new decimal(8);
            // オブジェクト
            ratio1NumericUpDown.Value = new decimal(1);
            longNumericUpDown.Value = new decimal(1);
            minRNumericUpDown.Value = new decimal(1);
            maxRNumericUpDown.Value = new decimal(1);
            // 混合
            quant1ComboBox.SelectedIndex = 0;
            quant2ComboBox.SelectedIndex = 0;
            quant3ComboBox.SelectedIndex = 0;
            // 編集ずれ
            hNumericUpDown1.Value = new decimal(0);
            vNumericUpDown2.Value = new decimal(0);
            // 　縁取りドット
            outLineCheckBox.Checked = false;
            // 背景透過
            backTransCheckBox.Checked = false;
            // スイッチ
            transCheckBox.Checked = false;
            brightCheckBox.Checked = false;
            blurCheckBox.Checked = false;
            // スイッチ
            switchPanel.BackgroundImage = switchImageList.Images[0];
            switch2Panel.BackgroundImage = switchImageList.Images[2];
            switch3Panel.BackgroundImage = switchImageList.Images[2];
            switch4Panel.BackgroundImage = switchImageList.Images[2];
            // グラデーション
            imgSizeComboBox.SelectedIndex = 2; // 完成画像　サイズ指定
            // Paints the gradient preview over the whole gradePictureBox area.
            Rectangle rect = new Rectangle(0, 0, gradePictureBox.Width, gradePictureBox.Height);
            DrawGradeBox(rect);
            //-------------- ここから下はスケール目盛りの作成と配置
            // 透過ボタン群
            System.Drawing.Point[] point = new System.Drawing.Point[4];
            int maxValue = 200;     // ゲージの横幅
            int splitValue = 20;    // スケール値の刻み幅
            // スケールバー
            Color darkColor = Color.DarkRed;    // 左ボタン（減らす）
            Color lightColor = Color.LightSalmon;     // 右ボダン（増やす）
            // The opacity gauge is fixed at 200 x 16, and the picture box width is forced to 200
            // so it matches the maxValue used by the scale.
            Bitmap img = new Bitmap(200, 16);
            img.SetResolution(96f, 96f);
            transBarPictureBox.Image = img;
            transBarPictureBox.Width = img.Width;
            Graphics g = Graphics.FromImage(img);
            Rectangle rec = new Rectangle(0, 0, transBarPictureBox.Width, transBarPictureBox.Height);
            // An angle of 90 degrees runs the gradient downward, DimGray at the top to White at
            // the bottom.
            LinearGradientBrush brush = new LinearGradientBrush(rec, Color.DimGray, Color.White, 90f);
            g.FillRectangle(brush, rec);
            // The same bitmap serves as Image and BackgroundImage, so the gradient stays behind
            // whatever later replaces Image.
            transBarPictureBox.BackgroundImage = img;
            // 左ボタン img 14*14
            img = new Bitmap(14, 14);
            g = Graphics.FromImage(img);
            // Left arrow on a 14 x 14 image: tip (1, 7), top (13, 1), notch (9, 7), bottom (13,
            // 13), giving a notched arrow pointing left.
            point[0] = new Point(1, img.Height / 2);
            point[1] = new Point(img.Width - 1, 1);
            point[2] = new Point(point[1].X - 4, img.Height / 2);
            point[3] = new Point(point[1].X, img.Height - 1);
            Brush tmpBursh = new SolidBrush(darkColor);
            g.FillPolygon(tmpBursh, point);
            transLeftButton.Image = img;
            // 右ボタン img_r 14*14   
            img = new Bitmap(14, 14);
            g = Graphics.FromImage(img);
            // Mirror of the left arrow: top (1, 1), tip (13, 7), bottom (1, 13), notch (5, 7).
            point[0] = new Point(1, 1);
            point[1] = new Point(img.Width - 1, img.Height / 2);
            point[2] = new Point(point[0].X, img.Height - 1);
            point[3] = new Point(point[0].X + 4, img.Height / 2);
            tmpBursh = new SolidBrush(lightColor);
            g.FillPolygon(tmpBursh, point);
            transRightButton.Image = img;
            // 目盛りの作成
            img = new Bitmap(transScaleLabel.Width, transScaleLabel.Height);
            g = Graphics.FromImage(img);
            Pen pen = new Pen(Color.Black, 0.1f);
            // Both operands are int, so the division happens before the float conversion: 200 / 20
            // gives 10, and the loop draws 21 ticks at x = 0, 10, ... 200.
            float scaleW = maxValue / splitValue;
            for (int i = 0; i <= splitValue; i++)
            {
                g.DrawLine(pen, scaleW * i, 0, scaleW * i, transScaleLabel.Height);
            }
            // An extra tick 2 px inside the label's right edge marks the end of the scale wherever
            // the loop's last tick at x = 200 falls.
            g.DrawLine(pen, transScaleLabel.Width - 2, 0, transScaleLabel.Width - 2, transScaleLabel.Height);
            transScaleLabel.Image = img;

            //------- 不透明度の線とボタン
            if (transBarValue > 0)
            {
                DrawTransBar(transBarValue);
            }
            else
            {
                Bitmap bmp1 = new Bitmap(200, 16);
                transBarPictureBox.Image = bmp1;
            }
            //------- 明るさの線とボタン
            maxValue = brightBarPictureBox.Width;        // ゲージの横幅
            splitValue = 40;    // スケール値の刻み幅
            // スケールバー
            darkColor = Color.DeepPink;    // 左ボタン（減らす）
            lightColor = Color.LightPink;     // 右ボダン（増やす）
            // スケールバー
            img = new Bitmap(brightBarPictureBox.Width, brightBarPictureBox.Height);
            brightBarPictureBox.Image = img;
            g = Graphics.FromImage(img);
            rec = new Rectangle(0, 0, brightBarPictureBox.Width, brightBarPictureBox.Height);
            brush = new LinearGradientBrush(rec, Color.DimGray, Color.White, 90f);
            g.FillRectangle(brush, rec);
            brightBarPictureBox.BackgroundImage = img;
            // 左ボタン img 14*14
            point = new Point[4];
            // Arrow bitmaps here are sized to the buttons and set as BackgroundImage rather than
            // Image; for a 14 x 14 button the vertices are (13, 1), (1, 7), (13, 13), (9, 7).
            img = new Bitmap(brightLeftButton.Width, brightLeftButton.Height);
            g = Graphics.FromImage(img);
            point[0] = new Point(img.Width - 1, 1);
            point[1] = new Point(1, img.Height / 2);
            point[2] = new Point(point[0].X, img.Height - 1);
            point[3] = new Point(point[0].X - 4, img.Height / 2);
            tmpBursh = new SolidBrush(darkColor);
            g.FillPolygon(tmpBursh, point);
            brightLeftButton.BackgroundImage = img;
            // 右ボタン img_r 14*14   
            img = new Bitmap(brightRightButton.Width, brightRightButton.Height);
            g = Graphics.FromImage(img);
            point[0] = new Point(1, 1);
            point[1] = new Point(img.Width - 1, img.Height / 2);
            point[2] = new Point(point[0].X, img.Height - 1);
            point[3] = new Point(point[0].X + 4, img.Height / 2);
            tmpBursh = new SolidBrush(lightColor);
            g.FillPolygon(tmpBursh, point);
            brightRightButton.BackgroundImage = img;
            // 目盛りの作成
            img = new Bitmap(brightScaleLabel.Width, brightScaleLabel.Height);
            g = Graphics.FromImage(img);
            // Integer division truncates again: a 410 px bar gives 410 / 40 = 10, so the ticks
            // stop at x = 400 instead of reaching the edge.
            scaleW = maxValue / splitValue;
            int lineTop;
            for (int i = 0; i <= splitValue; i++)
            {
                // Tick 20 of 40 is the midpoint; it is drawn red, 3 px wide and from the top,
                // while every other tick starts 2 px down in thin gray.
                if (i == 20)
                {
                    pen = new Pen(Color.Red, 3.0f);
                    lineTop = 0;
                }
                else
                {
                    pen = new Pen(Color.Gray, 0.1f);
                    lineTop = 2;
                }
                g.DrawLine(pen, scaleW * i, lineTop, scaleW * i, brightScaleLabel.Height);
            }
            brightScaleLabel.Image = img;
            //------- ぼかしの線とボタン
            maxValue = blurBarPictureBox.Width;        // ゲージの横幅
            splitValue = 5;    // スケール値の刻み幅
            // スケールバー
            darkColor = Color.DarkBlue;    // 左ボタン（減らす）
            lightColor = Color.CornflowerBlue;     // 右ボダン（増やす）
            // スケールバー
            img = new Bitmap(blurBarPictureBox.Width, 16);
            img.SetResolution(96f, 96f);
            blurBarPictureBox.Image = img;
            blurBarPictureBox.Width = img.Width;
            g = Graphics.FromImage(img);
            rec = new Rectangle(0, 0, blurBarPictureBox.Width, blurBarPictureBox.Height);
            brush = new LinearGradientBrush(rec, Color.DimGray, Color.White, 90f);
            g.FillRectangle(brush, rec);
            blurBarPictureBox.BackgroundImage = img;
            // 左ボタン img 14*14
            img = new Bitmap(14, 14);
            g = Graphics.FromImage(img);
            point[0] = new Point(1, img.Height / 2);
            point[1] = new Point(img.Width - 1, 1);
            point[2] = new Point(point[1].X - 4, img.Height / 2);
            point[3] = new Point(point[1].X, img.Height - 1);
            tmpBursh = new SolidBrush(darkColor);
            g.FillPolygon(tmpBursh, point);
            blurLeftButton.Image = img;
            // 右ボタン img_r 14*14   
            img = new Bitmap(14, 14);
            g = Graphics.FromImage(img);
            point[0] = new Point(1, 1);
            point[1] = new Point(img.Width - 1, img.Height / 2);
            point[2] = new Point(point[0].X, img.Height - 1);
            point[3] = new Point(point[0].X + 4, img.Height / 2);
            tmpBursh = new SolidBrush(lightColor);
            g.FillPolygon(tmpBursh, point);
            blurRightButton.Image = img;
            // 目盛りの作成
            img = new Bitmap(blurScaleLabel.Width, blurScaleLabel.Height);
            g = Graphics.FromImage(img);
            pen = new Pen(Color.Black, 0.1f);
            // Truncating division as above; a 150 px bar gives 30 and ticks at 0, 30, ... 150.
            scaleW = maxValue / splitValue;
            for (int i = 0; i <= splitValue; i++)
            {
                g.DrawLine(pen, scaleW * i, 0, scaleW * i, blurScaleLabel.Height);
            }
            g.DrawLine(pen, blurScaleLabel.Width - 2, 0, blurScaleLabel.Width - 2, blurScaleLabel.Height);
            blurScaleLabel.Image = img;

            //------- ぼかしの線とボタン
            if (transBarValue > 0)
            {
                // Integer division maps the blur value to a bar position: 1 gives 0, 3 gives 1, 5
                // gives 2.
                DrawBlurBar((blurBarValue - 1) / 2);
            }
            else
            {
                // A blank 150 x 16 image replaces Image, so only the gradient background shows.
                Bitmap bmp1 = new Bitmap(150, 16);
                blurBarPictureBox.Image = bmp1;
            }
            //
            shapeListView.Items[0].Checked = true;
        }

        ///////
        /// 模様の描画
        /// 
        public void DrawMaterial()
        {
            // Renders from materialData: dot generation first, then optional grid lines, blur,
            // brightness and fade, each step working on or replacing bitmap, and finally Optimize
            // and the optional gradient.
            int width = materialData.width;
            int height = materialData.height;
            // The background keeps its stored alpha, while the three dot colours are built from
            // RGB only and are therefore fully opaque.
            Color backColor = Color.FromArgb(materialData.backColor_A, materialData.backColor_R,
                materialData.backColor_G, materialData.backColor_B);
            Color dot1Color = Color.FromArgb(materialData.dot1Color_R, materialData.dot1Color_G, materialData.dot1Color_B);
            Color dot2Color = Color.FromArgb(materialData.dot2Color_R, materialData.dot2Color_G, materialData.dot2Color_B);
            Color dot3Color = Color.FromArgb(materialData.dot3Color_R, materialData.dot3Color_G, materialData.dot3Color_B);
            int spotCountMax = materialData.spotCountMax;
            int minR = materialData.minR;     // パラメータ
            int maxR = materialData.maxR;     // パラメータ

            // The generated bitmap becomes the working image that every later step reads or
            // replaces.
            Bitmap bitmap = CreateMottled3Color(width, height, backColor, dot1Color, dot2Color, dot3Color, spotCountMax, minR, maxR);

            //---- 一時表示として表示しておく（線は除く）
            putPictureBox.Image = bitmap;
            // editPictureBox and putPictureBox now share this Bitmap, so the grid lines drawn
            // below through editPictureBox.Image land in bitmap itself, appear in putPictureBox,
            // and are carried into the blur, brightness and fade steps.
            editPictureBox.Image = bitmap;
            //---- 背景色変更と「線を引く」

            if (materialData.lineHCount > 0 || materialData.lineVCount > 0)
            {
                // Line colour is built opaque from RGB, and the pen width is
                // materialData.lineSize.
                Color lineColor = Color.FromArgb(materialData.lineColor_R, materialData.lineColor_G, materialData.lineColor_B);
                Pen pen = new Pen(lineColor, materialData.lineSize);
                Graphics g = Graphics.FromImage(editPictureBox.Image);
                // Each case splits the height into n equal bands and draws a line through the
                // centre of each; Height / n is integer division done before the float conversion,
                // e.g. height 256 gives one line at 128, two at 64 and 192, or three with stepY =
                // 85 at 42.5, 127.5 and 212.5.
                float stepY = editPictureBox.Height / 2;
                switch (materialData.lineHCount)
                {
                    case 1:
                        g.DrawLine(pen, 0, editPictureBox.Height / 2, editPictureBox.Width, editPictureBox.Height / 2);
                        break;
                    case 2:
                        stepY = editPictureBox.Height / 2;
                        g.DrawLine(pen, 0, stepY / 2, editPictureBox.Width, stepY / 2);
                        g.DrawLine(pen, 0, (stepY / 2) + stepY, editPictureBox.Width, (stepY / 2) + stepY);
                        break;
                    case 3:
                        stepY = editPictureBox.Height / 3;
                        g.DrawLine(pen, 0, stepY / 2, editPictureBox.Width, stepY / 2);
                        g.DrawLine(pen, 0, (stepY / 2) + stepY, editPictureBox.Width, (stepY / 2) + stepY);
                        g.DrawLine(pen, 0, (stepY / 2) + (stepY * 2), editPictureBox.Width, (stepY / 2) + (stepY * 2));
                        break;
                    case 4:
                        stepY = editPictureBox.Height / 4;
                        g.DrawLine(pen, 0, stepY / 2, editPictureBox.Width, stepY / 2);
                        g.DrawLine(pen, 0, (stepY / 2) + stepY, editPictureBox.Width, (stepY / 2) + stepY);
                        g.DrawLine(pen, 0, (stepY / 2) + (stepY * 2), editPictureBox.Width, (stepY / 2) + (stepY * 2));
                        g.DrawLine(pen, 0, (stepY / 2) + (stepY * 3), editPictureBox.Width, (stepY / 2) + (stepY * 3));
                        break;
                }
                // Vertical lines follow the same band-centre rule across the width, e.g. width 256
                // with 4 lines gives stepX = 64 and lines at 32, 96, 160 and 224.
                float stepX = editPictureBox.Width / 2;
                switch (materialData.lineVCount)
                {
                    case 1:
                        g.DrawLine(pen, editPictureBox.Width / 2, 0, editPictureBox.Width / 2, editPictureBox.Height);
                        break;
                    case 2:
                        stepX = editPictureBox.Width / 2;
                        g.DrawLine(pen, stepX / 2, 0, stepX / 2, editPictureBox.Height);
                        g.DrawLine(pen, (stepX / 2) + stepX, 0, (stepX / 2) + stepX, editPictureBox.Height);
                        break;
                    case 3:
                        stepX = editPictureBox.Width / 3;
                        g.DrawLine(pen, stepX / 2, 0, stepX / 2, editPictureBox.Height);
                        g.DrawLine(pen, (stepX / 2) + stepX, 0, (stepX / 2) + stepX, editPictureBox.Height);
                        g.DrawLine(pen, (stepX / 2) + (stepX * 2), 0, (stepX / 2) + (stepX * 2), editPictureBox.Height);
                        break;
                    case 4:
                        stepX = editPictureBox.Width / 4;
                        g.DrawLine(pen, stepX / 2, 0, stepX / 2, editPictureBox.Height);
                        g.DrawLine(pen, (stepX / 2) + stepX, 0, (stepX / 2) + stepX, editPictureBox.Height);
                        g.DrawLine(pen, (stepX / 2) + (stepX * 2), 0, (stepX / 2) + (stepX * 2), editPictureBox.Height);
                        g.DrawLine(pen, (stepX / 2) + (stepX * 3), 0, (stepX / 2) + (stepX * 3), editPictureBox.Height);
                        break;
                }
                g.Dispose();
                pen.Dispose();
            }
            //---- ぼかし
            if (materialData.bokasi == true)
            {
                // The blurred result is cropped and rescaled into a fixed 256 x 256 image; in this
                // DrawImage overload the first rectangle is the destination and the second the
                // source, so srcRec is where pixels go and dstRec is where they come from.
                bitmap = BoxBlur(bitmap, blurBarValue);
                int G = blurBarValue / 2;
                Rectangle srcRec = new Rectangle(0, 0, 256, 256);
                // Example: blurBarValue 5 on a 256 x 256 bitmap gives G = 2 and a source area from
                // (2, 2) sized 250 x 252, stretched to 256 x 256, which trims the blurred edges.
                Rectangle dstRec = new Rectangle(G, G, bitmap.Width - G - 4, bitmap.Height - G - 2);
                Bitmap bitmap2 = new Bitmap(256, 256);              // 成果物
                // Filling with the background colour first makes any transparent pixels of the
                // blurred image show that colour; it is read from backPanel.BackColor, not from
                // materialData.
                Brush brush = new SolidBrush(backPanel.BackColor);  // 背景色
                Graphics g = Graphics.FromImage(bitmap2);
                g.FillRectangle(brush, srcRec);
                g.DrawImage(bitmap, srcRec, dstRec, GraphicsUnit.Pixel);
                g.Dispose();
                brush.Dispose();
                // The blurred intermediate is disposed once copied, and bitmap2 takes its place.
                bitmap.Dispose();
                bitmap = bitmap2;
            }
            //---- 明るさ
            if (materialData.bright == true)
            {
                // Brightness runs after the blur, so it applies to the blurred image.
                bitmap = AdjustBrightness(bitmap, brightBarValue);
            }
            //--- 背景色透過
            if (materialData.trans == true)
            {
                // Fade is the last image step, with transBarValue as its value.
                bitmap = FadeImage(bitmap, transBarValue);
                //---- 不透明度 当初は半透明のために背景色を元に戻すようにする
            }

            // After the blur step, which always builds a new 256 x 256 bitmap, editPictureBox no
            // longer shares its image with putPictureBox.
            editPictureBox.Image = bitmap;  // 編集欄に表示

            #region 画像最適化

            Optimize();
            #endregion

            // The gradient pass runs after Optimize, and only while the checkbox is ticked.
            if (gradeCheckBox.Checked == true)
            {
                DrawGradetion();
            }
        }
    }
}
