/*
 * Maps a receivables-class row for LINQ to SQL. Each setter calls SendPropertyChanged only when
 * the new value differs, so reassigning the same value raises nothing.
 */
using System;
using System.Data.Linq.Mapping;

namespace Domain.entity {
	[Table]
	public class ClasseDeContaAReceber: BasicEntity {

		public ClasseDeContaAReceber() { }

		private int _id;
		/// <summary>
		/// IsDbGenerated means the database assigns this key on insert.
		/// </summary>
		[Column(IsPrimaryKey = true, IsDbGenerated = true)]
		public override int Id {
			get { return this._id; }
			set {
				if (this._id != value) {
					this._id = value;
					this.SendPropertyChanged(PropertyNames.Id);
				}
			}
		}

		private byte[] _timeStamp;
		/// <summary>
		/// IsVersion makes LINQ to SQL use this column for concurrency checks on update.
		/// </summary>
		[Column(IsVersion = true)]
		public override byte[] TimeStamp {
			get { return this._timeStamp; }
			set {
				// Object.Equals compares arrays by reference, so a new array with identical bytes
				// still counts as a change.
				if (!Object.Equals(this._timeStamp, value)) {
					this._timeStamp = value;
					this.SendPropertyChanged(PropertyNames.TimeStamp);
				}
			}
		}

		private string _nome;
		[Column]
		public string Nome {
			get { return this._nome; }
			set {
				// Ordinal comparison makes a case-only edit, such as "a" to "A", a change.
				if (!string.Equals(this._nome, value, StringComparison.Ordinal)) {
					this._nome = value;
					this.SendPropertyChanged(PropertyNames.Nome);
				}
			}
		}

		private int? _diasInicial;
		[Column(CanBeNull = true)]
		public int? DiasInicial {
			get { return this._diasInicial; }
			set {
				// Nullable.Equals treats two nulls as equal but null and 0 as different.
				if (!Nullable.Equals(this._diasInicial, value)) {
					this._diasInicial = value;
					this.SendPropertyChanged(PropertyNames.DiasInicial);
				}
			}
		}

		private int? _diasFinal;
		[Column(CanBeNull = true)]
		public int? DiasFinal {
			get { return this._diasFinal; }
			set {
				if (!Nullable.Equals(this._diasFinal, value)) {
					this._diasFinal = value;
					this.SendPropertyChanged(PropertyNames.DiasFinal);
				}
			}
		}
	}
}
