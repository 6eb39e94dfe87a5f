/*
 * Loads tag type definitions from an Access database through AccessDbHelper and returns them as
 * one list. SelectAll opens the connection, loads numeric types and then enum types, and closes
 * the connection even if loading throws. Both loaders append to a shared list that SelectAll
 * clears first, and enum loading runs one more parameterized query per type to fetch its literals.
 * The private loaders assume the connection is already open.
 */
using System.Collections.Generic;
using CalraVia.IRSplit.Entities.Persistence;
using CalraVia.IRSplit.Entities;
using CalraVia.IRSplit.Common.Diagnostics;
using System.Data.OleDb;

namespace CalraVia.IRSplit.Persistence.AccessDb
{
   public class TagTypePersister : ITagTypePersister
   {
      readonly AccessDbHelper m_accessDBHelper;

      /// <summary>
      /// SelectAll returns this same list instance, so a later SelectAll call clears and refills
      /// the list an earlier caller still holds.
      /// </summary>
      readonly List<TagType> m_types = new List<TagType>();

      internal TagTypePersister(AccessDbHelper accessDBHelper)
      {
         Check.ValidateNotNullPrecondition(accessDBHelper);
         m_accessDBHelper = accessDBHelper;
      }

      void _loadEnumTypes()
      {
         using (var reader = m_accessDBHelper.GetSqlDataReader("SELECT ID,Name,Kind FROM qryEnumTypes"))
         {
            while (reader.Read())
            {
               int id = reader.GetInt32(0);
               // The kind is read from the Kind column (column 2).
               string kind = reader.GetString(2);
               // Runs while the outer reader is still open, issuing a second query on the same
               // connection for each enum row.
               List<TagLiteral> literals = _loadEnumLiterals(id);
               EnumTagType type = new EnumTagType((eTagTypeId)id, kind, literals);
               m_types.Add(type);
            }
         }
      }

      List<TagLiteral> _loadEnumLiterals(int id)
      {
         List<TagLiteral> literals = new List<TagLiteral>();
         // The type id is bound as an OleDb integer parameter instead of being spliced into the
         // SQL text.
         AccessDbHelper.DbParameter typeId = new AccessDbHelper.DbParameter("@typeId", OleDbType.Integer, id);
         using (var reader = m_accessDBHelper.GetSqlDataReader("SELECT LiteralId,LiteralName FROM TagType_Enumerative Where TagTypeId=@typeId;", typeId))
         {
            while (reader.Read())
            {
               int literalId = reader.GetInt32(0);
               string literalName = reader.GetString(1);
               literals.Add(new TagLiteral(literalId, literalName));
            }
            // A type with no literal rows yields an empty list.
            return literals;
         }
      }

      void _LoadNumericTypes()
      {
         using (var reader = m_accessDBHelper.GetSqlDataReader("SELECT ID,Name,Kind,Min,Max,Decimals FROM qryNumericTypes"))
         {
            while (reader.Read())
            {
               int id = reader.GetInt32(0);
               // As with enum types, the kind is read from the Kind column (column 2).
               string kind = reader.GetString(2);
               decimal min = reader.GetDecimal(3);
               decimal max = reader.GetDecimal(4);
               byte decimals = reader.GetByte(5);
               // The database ID is cast straight to eTagTypeId without a range check.
               m_types.Add(new NumericTagType((eTagTypeId)id, kind, min, max, decimals));
            }
         }
      }

      #region ITagTypePersister Members

      public IEnumerable<TagType> SelectAll()
      {
         m_types.Clear();
         m_accessDBHelper.OpenConnection();
         try
         {
            _LoadNumericTypes();
            _loadEnumTypes();
         }
         finally
         {
            m_accessDBHelper.CloseConnection();
         }
         // Numeric types come first in the returned sequence, followed by enum types.
         return m_types;
      }

      #endregion
   }
}
