/*
 * Shows a small fixed dialog whose label asks for a file of the kind named by the constructor
 * argument. Its single button closes the dialog and then disposes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JxCommonClass
{
	public class FormShowMessage : Form
	{
		private string messageType;

		private IContainer components;

		private Label label1;

		public FormShowMessage(string messageType)
		{
			this.messageType = messageType;
			this.InitializeComponent();
			// Must follow InitializeComponent, which sets "message" and a manual position. An
			// unrecognised type keeps the designer label, the same as "img".
			this.Text = "提示";
			base.StartPosition = FormStartPosition.CenterParent;
			if (this.messageType == "img")
			{
				this.label1.Text = "请插入图片文件!";
			}
			if (this.messageType == "doc")
			{
				this.label1.Text = "请插入文档文件!";
			}
			if (this.messageType == "flash")
			{
				this.label1.Text = "请插入flash文件!";
			}
			if (this.messageType == "movie")
			{
				this.label1.Text = "请插入影片文件!";
			}
			if (this.messageType == "rm")
			{
				this.label1.Text = "请插入rm文件!";
			}
			if (this.messageType == "wmv")
			{
				this.label1.Text = "请插入wmv文件!";
			}
			if (this.messageType == "mp3")
			{
				this.label1.Text = "请插入mp3文件!";
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			base.Close();
			this.Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The button is held only in Controls. With ControlBox off it is the way to close the
		/// form, also reachable by Alt+O.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new Label();
			Button button = new Button();
			this.label1.AutoSize = true;
			this.label1.Font = new Font("宋体", 9f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.label1.Location = new Point(29, 24);
			this.label1.Name = "label1";
			this.label1.Size = new Size(115, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "请插入图片文件!";
			button.Font = new Font("宋体", 9f, FontStyle.Bold, GraphicsUnit.Point, 134);
			button.Location = new Point(97, 56);
			button.Name = "button1";
			button.Size = new Size(80, 28);
			button.TabIndex = 1;
			button.Text = "[ &O ] 确定";
			button.UseVisualStyleBackColor = true;
			button.Click += this.button1_Click;
			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(277, 102);
			this.ControlBox = false;
			Controls.Add(button);
			Controls.Add(this.label1);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FormShowMessage";
			this.StartPosition = FormStartPosition.Manual;
			this.Text = "message";
		}
	}
}
