/*
 * Supplies one shared IMessage instance with no usable content: every property accessor and method
 * throws NotSupportedException, so it cannot be inspected or serialised, only recognised by
 * identity through MessageHelper.IsNullMessage. The private constructor leaves creation to the
 * Singleton base, keeping the single instance that this identity test relies on.
 */
using System;
using Nit.Pelsario.Comm.Command;
using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.Network.PelsaRio.Messages
{
    internal class NullMessage : Singleton<NullMessage>, IMessage
    {
        private NullMessage()
        {
        }

        public byte FieldFT
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public byte[] FieldFC
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public byte[] FieldPD
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public byte[] ToByteArray()
        {
            throw new NotSupportedException();
        }

        public IMessage Clone()
        {
            throw new NotSupportedException();
        }

        public byte[] FieldINFO
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public byte[] FieldFCS
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public OnValidate Validate
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }
    }
}
