using System;
using CalraVia.IRSplit.Common.Types;
using CalraVia.IRSplit.Entities;

namespace CalraVia.IRSplit
{
    /// <summary>
    /// Read-only view of the state the main window shares with its panes: the mode, the current
    /// model, the current project and the importing flag. Changed is raised once per edit.
    /// </summary>
    internal interface IContext
    {
        event EventHandler<ContextChangedEventArgs> Changed;

        Boolean IsImporting { get; }

        eProjectMode ProjectMode { get; }

        eContextMode ContextMode { get; }

        IModel CurrentModel { get; }

        Boolean DatabaseMode { get; }

        Project CurrentProject { get; }
    }
}
