/*
 * Holds Sigla and Nome strings; each setter stores only a changed value, then passes that
 * property's name to notificarmudanca.
 */
using Domain.bo;
using System;
using System.Xml.Serialization;




namespace Domain.Financeiro
{
    public class UnidadeDaFederacaoBO : BasicBO 
    {
        String _Sigla; 
        public String Sigla 
        {
            get { return _Sigla; }
            // String != compares contents, so assigning an equal string, or null over null, sends
            // no notification.
            set { if (_Sigla!= value) { _Sigla= value; this.notificarmudanca("Sigla"); } }
        }
        String _Nome; 
        public String Nome 
        {
            get { return _Nome; }
            set { if (_Nome!= value) { _Nome= value; this.notificarmudanca("Nome"); } }
        }
    } 
}
