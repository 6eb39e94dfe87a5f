using System;
using System.Collections.Generic;
using calravia.common.Exceptions;
using calravia.common.utils.resources;

namespace calravia.common.utils.commandline
{
    /// <summary>
    /// One command-line switch: its alias (e.g. "/CLIROOTDIR"), the kind of its value, how many
    /// values follow it and whether it is mandatory. The parsed value is kept in Value (string,
    /// int, bool or string[] as Type says). The default of an optional switch is read from the
    /// defaults XML under "resource/" + the alias without its leading '/'.
    /// Errors are BTException carrying ArgumentErrorCodes.
    /// </summary>
    public class Argument
    {
        private readonly ArgumentType _type;
        private readonly ArgumentValueExpected _valueExpected;
        private readonly string _description;

        public string Alias { get; private set; }

        public bool IsMandatory { get; private set; }

        public bool IsArgValueSet { get; private set; }

        public object Value { get; private set; }

        public Argument(ArgumentType type, string alias, bool isMandatory, ArgumentValueExpected valueExpected, string description)
        {
            _type = type;
            Alias = alias;
            IsMandatory = isMandatory;
            _valueExpected = valueExpected;
            _description = description;
        }

        /// <summary>
        /// Returns the argument whose alias matches token (case is ignored), or null.
        /// </summary>
        public static Argument findArgumentInArgList(string token, Argument[] argList)
        {
            foreach (Argument arg in argList)
            {
                if (String.Equals(arg.Alias, token, StringComparison.OrdinalIgnoreCase))
                {
                    return arg;
                }
            }
            return null;
        }

        /// <summary>
        /// args[i] is this argument's alias; its values follow. Returns the index of the next
        /// token to read. A value is any token that does not start with '/', except for
        /// ONE_MANDATORY, which always takes the next token (so absolute Unix paths work).
        /// </summary>
        public int setValue(string[] args, int i, XmlPropertiesFileParser xmlDefaults)
        {
            int next = i + 1;
            switch (_valueExpected)
            {
                case ArgumentValueExpected.NONE:
                    _SetValue(true);
                    break;
                case ArgumentValueExpected.ONE_MANDATORY:
                    if (next >= args.Length)
                    {
                        throw new BTException((int)ArgumentErrorCodes.ExpectedMandatoryValueForArgument, Alias, typeof(ArgumentErrorCodes));
                    }
                    _SetValue(_Convert(new string[] { args[next] }));
                    next++;
                    break;
                case ArgumentValueExpected.ONE_OPTIONAL:
                    if (next < args.Length && !args[next].StartsWith("/"))
                    {
                        _SetValue(_Convert(new string[] { args[next] }));
                        next++;
                    }
                    else
                    {
                        setValueDefault(xmlDefaults);
                    }
                    break;
                case ArgumentValueExpected.ONE_OR_MORE:
                    List<string> values = new List<string>();
                    while (next < args.Length && !args[next].StartsWith("/"))
                    {
                        values.Add(args[next]);
                        next++;
                    }
                    if (values.Count == 0)
                    {
                        throw new BTException((int)ArgumentErrorCodes.ExpectedMandatoryValueForArgument, Alias, typeof(ArgumentErrorCodes));
                    }
                    _SetValue(_Convert(values.ToArray()));
                    break;
            }
            return next;
        }

        /// <summary>
        /// Takes the value from the defaults XML; a missing key throws ExpectedDefaultArgKey.
        /// </summary>
        public void setValueDefault(XmlPropertiesFileParser xmlDefaults)
        {
            string val = ContextCommon.GetPropertyMandatory(xmlDefaults, "resource/" + Alias.TrimStart('/'));
            string[] values = _type == ArgumentType.STRING_ARRAY ? val.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[] { val };
            _SetValue(_Convert(values));
        }

        private void _SetValue(object value)
        {
            Value = value;
            IsArgValueSet = true;
        }

        private object _Convert(string[] values)
        {
            switch (_type)
            {
                case ArgumentType.INTEGER:
                    int intVal;
                    if (!int.TryParse(values[0], out intVal))
                    {
                        throw new BTException((int)ArgumentErrorCodes.ExpectedIntegerArgument, Alias + " " + values[0], typeof(ArgumentErrorCodes));
                    }
                    return intVal;
                case ArgumentType.BOOLEAN:
                    bool boolVal;
                    if (!bool.TryParse(values[0], out boolVal))
                    {
                        throw new BTException((int)ArgumentErrorCodes.ExpectedBooleanArgument, Alias + " " + values[0], typeof(ArgumentErrorCodes));
                    }
                    return boolVal;
                case ArgumentType.STRING_ARRAY:
                    return values;
                default:
                    return values[0];
            }
        }
    }
}
