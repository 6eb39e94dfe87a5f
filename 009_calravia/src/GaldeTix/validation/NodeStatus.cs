using System;
using System.Collections.Generic;
using System.Linq;

namespace calravia.GaldeTix.validation
{
    /// <summary>
    /// Holds every status entry for one node in a single list; the typed properties below filter it
    /// on each read and return a new list, so changes to a returned list do not reach the node.
    /// </summary>
    public class NodeStatus
    {
        readonly List<ItemStatus> _status = new List<ItemStatus>();

        public string Key { get; set; }


        public NodeStatus()
        {
        }

        public NodeStatus(string key)
        {
            Key = key;
        }

        /// <summary>
        /// Gets the list of errors pertaining to the Node. 
        /// </summary>
        public List<Error> Errors
        {
            get
            {
                // Matches subclasses too, so whatever derives from Error (internal or dependent)
                // shows up here alongside plain errors.
                return _status.Where(n => n is Error).Select(n => n as Error).ToList();
            }
        }

        /// <summary>
        /// Gets the list of internal errors pertaining to the Node. 
        /// </summary>
        public List<ErrorInternal> ErrorsInternal
        {
            get
            {
                return _status.Where(n => n is ErrorInternal).Select(n => n as ErrorInternal).ToList();
            }
        }

        /// <summary>
        /// Gets the list of dependent errors pertaining to the Node. 
        /// </summary>
        public List<ErrorDependent> ErrorsDependent
        {
            get
            {
                return _status.Where(n => n is ErrorDependent).Select(n => n as ErrorDependent).ToList();
            }
        }

        /// <summary>
        /// Gets the list of warnings pertaining to the Node. 
        /// </summary>
        public List<Warning> Warnings
        {
            get
            {
                return _status.Where(n => n is Warning).Select(n => n as Warning).ToList();
            }
        }
        /// <summary>
        /// Gets the list of internal warnings pertaining to the Node. 
        /// </summary>
        public List<WarningInternal> WarningsInternal
        {
            get
            {
                return _status.Where(n => n is WarningInternal).Select(n => n as WarningInternal).ToList();
            }
        }

        /// <summary>
        /// Gets the list of dependent warnings pertaining to the Node. 
        /// </summary>
        public List<WarningDependent> WarningsDependent
        {
            get
            {
                return _status.Where(n => n is WarningDependent).Select(n => n as WarningDependent).ToList();
            }
        }
        
        /// <summary>
        /// Gets the list of infos pertaining to the Node. 
        /// </summary>
        public List<Info> Infos
        {
            get
            {
                return _status.Where(n => n is Info).Select(n => n as Info).ToList();
            }
        }

        /// <summary>
        /// Replaces an entry that List.IndexOf reports as equal, keeping its position; otherwise
        /// appends. Without an Equals override on the entry types, equality is by reference, so
        /// each new entry is appended.
        /// </summary>
        private void AddStatus(ItemStatus s)
        {
         int index=   _status.IndexOf(s);
         if (index != -1)
         {
             _status[index] = s;
         }
         else
         {
             _status.Add(s);
         }

        }

        /// <summary>
        /// Adds the error.
        /// </summary>
        /// <param name="key">the key identifying the item on which the error occurred</param>
        /// <param name="msg">the message describing the error</param>
        public void AddErrorInternal(string key, string msg)
        {
            ItemStatus s= new ErrorInternal(key, msg);
            AddStatus(s);
        }

        /// <summary>
        /// Adds the error.
        /// </summary>
        /// <param name="key">the key identifying the item causing the error</param>
        /// <param name="msg">the message describing the error</param>
        public void AddErrorDependent(string key, string msg)
        {
            ItemStatus s = new ErrorDependent(key, msg);
            AddStatus(s);
        }

        /// <summary>
        /// Adds the warning.
        /// </summary>
        /// <param name="key">the key identifying the item on which the warning occurred</param>
        /// <param name="msg">the message describing the warning</param>
        public void AddWarningInternal(string key, string msg)
        {
            ItemStatus s = new WarningInternal(key, msg);
            AddStatus(s);
        }

        /// <summary>
        /// Adds the warning.
        /// </summary>
        /// <param name="key">the key identifying the item on which the warning occurred</param>
        /// <param name="msg">the message describing the warning</param>
        public void AddWarningDependent(string key, string msg)
        {
            ItemStatus s = new WarningDependent(key, msg);
            AddStatus(s);
        }

        /// <summary>
        /// Adds the info.
        /// </summary>
        /// <param name="key">the key identifying the item which is being described</param>
        /// <param name="msg">the message describing the item</param>
        public void AddInfo(string key, string msg)
        {
            ItemStatus s = new Info(key, msg);
            AddStatus(s);
        }

        /// <summary>
        /// Resets all.
        /// </summary>
        public void ResetAll()
        {
            _status.Clear();
        }

        /// <summary>
        /// Resets the dependent.
        /// </summary>
        public void ResetDependent()
        {
            // Clears only dependent errors and warnings, keeping internal ones and infos, so
            // dependent results can be rebuilt while the node's own findings are kept.
            _status.RemoveAll(item => item is ErrorDependent || item is WarningDependent);
        }


        public override string ToString()
        {
            // Counts come from the filtered properties, so E and W include internal and dependent
            // entries, e.g. two internal errors and one dependent error give E=3.
            return String.Format("{0}:E={1},W={2},I={3}", Key, Errors.Count,Warnings.Count,Infos.Count);
        }

        public bool ItemHasError(int id, out string msg)
        {
            msg = string.Empty;
            // Items are matched by the decimal text of the id against SourceKey, so a key like
            // "07" never matches id 7.
            List<Error> errList = _status.Where(n => n is Error && n.SourceKey == id.ToString()).Select(n => n as Error).ToList();
            if (errList.Count > 0)
            {
                // Only the first matching message is returned; any later ones for the same item
                // are not reported.
                msg = errList[0].Msg;
                return true;
            }  
            return false;                
        }

        public bool ItemHasWarning(int id, out string msg)
        {
            msg = string.Empty;
            List<Warning> warnList = _status.Where(n => n is Warning && n.SourceKey == id.ToString()).Select(n => n as Warning).ToList();
            if (warnList.Count >0)
            {
                msg = warnList[0].Msg;
                return true;
            }
            else
            {
                return false;                
            }
        }


    }
}
