/*
 * Checks six persisted record types two ways. Each declared property must raise PropertyChanged
 * once with its own name, and not again for an equal value. Each Linq to SQL attribute mapping
 * must give a table named after the class, a generated Id key, a TimeStamp version column and an
 * exact column set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Reflection;
using Domain.entity;
using Domain.Financeiro;
using Domain.Pecuaria;
using Domain.Servicos;
using Xunit;

namespace Tests
{
    public class RegistrosTests
    {
        public static IEnumerable<object[]> Registros() => new object[][]
        {
            new object[] { new UnidadeDaFederacaoBO() }, new object[] { new CoberturaBO() },
            new object[] { new ControleNotasFiscaisBO() }, new object[] { new ServicoISSBO() },
            new object[] { new ClasseDeContaAReceber() }, new object[] { new HistoricoDeEnvioDeEmail() }
        };

        [Theory, MemberData(nameof(Registros))]
        public void CadaSetterNotificaComONomeDaPropriedadeSoQuandoOValorMuda(INotifyPropertyChanged registro)
        {
            var nomes = new List<string>();
            registro.PropertyChanged += (s, e) => nomes.Add(e.PropertyName);
            foreach (var propriedade in registro.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                var tipo = propriedade.PropertyType;
                // Each type gets a non-default sample value; the byte array is one instance set
                // twice, so the second set sees the same reference.
                var valor = tipo == typeof(string) ? "x" : tipo == typeof(DateTime) ? new DateTime(2026, 5, 1)
                    : tipo == typeof(byte[]) ? new byte[] { 1 } : (object)7;
                propriedade.SetValue(registro, valor);
                propriedade.SetValue(registro, valor);
                // Exactly one entry proves the first set notified under the property's own name
                // and the repeated set stayed silent; clearing keeps each property's check
                // separate.
                Assert.Equal(new[] { propriedade.Name }, nomes);
                nomes.Clear();
            }
        }

        [Theory]
        [InlineData(typeof(ClasseDeContaAReceber), "Nome DiasInicial DiasFinal")]
        [InlineData(typeof(HistoricoDeEnvioDeEmail), "IdUsuario IdObjeto NomeDoUsuario Classe Email")]
        public void LinqToSqlLeTabelaChaveVersaoEColunas(Type tipo, string colunas)
        {
            var meta = new AttributeMappingSource().GetModel(typeof(DataContext)).GetMetaType(tipo);
            Assert.Equal(tipo.Name, meta.Table.TableName);
            var chave = Assert.Single(meta.IdentityMembers);
            Assert.Equal("Id", chave.Name);
            Assert.True(chave.IsDbGenerated);
            Assert.Equal("TimeStamp", meta.VersionMember.Name);
            // Both sides are sorted so declaration order is irrelevant; any extra or missing
            // mapped member fails.
            Assert.Equal(("Id TimeStamp " + colunas).Split(' ').OrderBy(n => n),
                meta.PersistentDataMembers.Select(m => m.Name).OrderBy(n => n));
        }
    }
}
