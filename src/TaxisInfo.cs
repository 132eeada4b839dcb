/*
 * A plain data holder that extends TaxisStatus with settable fields: Chdu details, expiry and
 * oldest-message dates, counts and totals, IU and AU flags, identifiers and a template path. It
 * has no logic of its own.
 */
using System;

namespace TaxIS.REST
{
    public class TaxisInfo : TaxisStatus
    {
        public ChduInfo Chdu { get; set; }
        public DateTime ExpiraciaAU { get; set; }
        public int PocetNeprihlasenych { get; set; }
        public DateTime DatumNajstarsejSpravy { get; set; }
        public string Verzia { get; set; }
        public decimal Total { get; set; }
        public int PosledneCisloDokladu { get; set; }
        public bool ZapisaneIU { get;  set; }
        public bool ZapisaneAU { get; set; }
        public bool NacitaneIU { get; set; }
        public bool NacitaneAU { get; set; }
        public string Dic { get; set; }
        public string Dkp { get; set; }
        public string PrintTemplatesPath { get; set; }
    }
}
