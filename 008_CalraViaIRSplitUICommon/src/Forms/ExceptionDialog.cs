using System.Drawing;
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace CalraVia.IRSplit.UI.Common.Forms
{
	/// <summary>
	/// A dialog box capable of showing an exception.
	/// </summary>
	public class ExceptionDialog : Component
	{
		/// <summary>
		/// Created by InitializeComponent and disposed along with this component.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Every public member forwards to this form, so the form holds all the dialog state.
		/// </summary>
		private readonly ExceptionDialogForm m_Form;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ExceptionDialog"/> class.
		/// </summary>
		public ExceptionDialog()
		{
			InitializeComponent();
			// The form is created after InitializeComponent and is readonly, so it is never null
			// once construction finishes.
			m_Form = new ExceptionDialogForm();
		}

		/// <param name="container">The container.</param>
        /// <remarks>Use this when you want the form to be added to controls container.</remarks>
		public ExceptionDialog(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			/// 
			container.Add(this);

			InitializeComponent();
			// Registering with the container comes first so that disposing the container also
			// disposes this component.
			m_Form = new ExceptionDialogForm();
		}


		/// <summary>
		/// Gets or sets the exception to show.
		/// </summary>
		/// <value>The exception.</value>
		public Exception Exception
		{
			get { return m_Form.Exception; }
			set { m_Form.Exception = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [gradient background].
		/// </summary>
		/// <value><c>true</c> if [gradient background]; otherwise, <c>false</c>.</value>
		public bool GradientBackground
		{
			get { return m_Form.GradientBackground; }
			set { m_Form.GradientBackground = value; }
		}

		/// <summary>
		/// Gets or sets the color of the gradient.
		/// </summary>
		/// <value>The color of the gradient1.</value>
		public Color GradientColor1
		{
			get
			{
				return m_Form.GradientColor1;
			}
			set
			{
				m_Form.GradientColor1 = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the gradient.
		/// </summary>
		/// <value>The color of the gradient12.</value>
		public Color GradientColor12
		{
			// Despite its name, this property reads and writes the form's second gradient color.
			get
			{
				return m_Form.GradientColor2;
			}
			set
			{
				m_Form.GradientColor2 = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the background.
		/// </summary>
		/// <remarks>This is applied only when <see cref="GradientBackground"/> is false.</remarks>
		/// <value>The color of the background.</value>
		public new Color BackColor
		{
			get
			{
				return m_Form.BackColor;
			}
			set
			{
				m_Form.BackColor = value;
			}
		}

		/// <summary>
		/// Gets a <see cref="T:System.Windows.Forms.DialogResult"/> that represents the user's choice.
		/// </summary>
		/// <returns>One of the <see cref="T:System.Windows.Forms.DialogResult"/> values that represents the user's choice. If the dialog box is modeless, this method always returns <see cref="F:System.Windows.Forms.DialogResult.None"/>.</returns>
		public DialogResult DialogResult
		{
			// Read-only here; the value is set by the form when the dialog closes.
			get { return m_Form.DialogResult; }
		}

		/// <summary>
		/// Shows this instance.
		/// </summary>
		public DialogResult ShowDialog()
		{
			// Blocks until the user closes the form, then returns the form's result.
			return m_Form.ShowDialog();
		}

		/// <summary>
		/// Shows the dialog with the specified owner.
		/// </summary>
		/// <param name="owner">Any object that implements <see cref="T:System.Windows.Forms.IWin32Window"/> and represents the top-level window that will own the modal dialog box.</param>
		/// <returns>
		/// One of the <see cref="T:System.Windows.Forms.DialogResult"/> values.
		/// </returns>
		public DialogResult ShowDialog(IWin32Window owner)
		{
			// The owner window stays disabled while the dialog is open.
			return m_Form.ShowDialog(owner);
		}
	}
}
