using System;
using System.Windows.Forms;

namespace CalraVia.IRSplit.UI.Common.Controls
{
  /// <summary>
  /// Progress bar for work of unknown length: between Start and Stop its value runs from the
  /// minimum to the maximum over and over.
  /// </summary>
  public class LoopProgressBar : ProgressBar
  {
    private const Int32 k_interval = 50;
    private const Int32 k_step = 2;

    private readonly Timer m_timer = new Timer();

    public LoopProgressBar()
    {
      m_timer.Interval = k_interval;
      m_timer.Tick += _Handle_Timer_Tick;
    }

    public void Start()
    {
      m_timer.Start();
    }

    /// <summary>
    /// Stops the loop; the bar keeps the value it has.
    /// </summary>
    public void Stop()
    {
      m_timer.Stop();
    }

    private void _Handle_Timer_Tick( Object sender, EventArgs e )
    {
      Value = ( Value + k_step > Maximum ) ? Minimum : Value + k_step;
    }

    protected override void Dispose( Boolean disposing )
    {
      if ( disposing )
      {
        m_timer.Dispose();
      }
      base.Dispose( disposing );
    }
  }
}
