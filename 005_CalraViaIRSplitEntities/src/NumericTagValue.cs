namespace CalraVia.IRSplit.Entities
{
    /// <summary>
    /// A decimal tag value checked against the numeric type's inclusive MinValue and MaxValue
    /// range.
    /// </summary>
    public class NumericTagValue : TagValue
    {
        #region - Fields -

        private readonly decimal m_value;

        #endregion

        #region - Constructors -

        public NumericTagValue(
            NumericTagType type,
            decimal value)
            : base(type)
        {
            m_value= value;
        }

        #endregion

        #region - Properties -

        public decimal Value
        {
            get{ return m_value; }
        }

        #endregion

        public override string TextualValue
        {
            get { return m_value.ToString(); }
        }

        #region Overrides of TagValue

        /// <summary>
        /// Invalid means outside the range; both bounds are inclusive, so a value equal to MinValue
        /// or MaxValue is valid.
        /// </summary>
        public override bool IsInvalid
        {
            get
            {
                NumericTagType numericType = (NumericTagType)Type;
                if( m_value < numericType.MinValue)
                {
                    return true;
                }

                if(m_value > numericType.MaxValue)
                {
                    return true;
                }

                return false;
            }
        }

        #endregion

        #region - Public Interface -

        public override bool Equals(object obj)
        {
            NumericTagValue value = obj as NumericTagValue;

            if (value == null)
            {
                return false;
            }

            // Values of different tag types are never equal, even with the same number.
            if ( Type.Id != value.Type.Id)
            {
                return false;
            }

            // When the type allows an invalid state, all out-of-range values compare equal, e.g.
            // 99 and 150 against a maximum of 30.
            if (Type.HasInvalid && this.IsInvalid && value.IsInvalid)
            {
                return true;
            }

            return m_value == value.m_value;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Out-of-range values that Equals treats as equal can still hash differently.
            return Type.Id.GetHashCode() ^ m_value.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents this value.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            return m_value.ToString();
        }

        #endregion
    }
}
