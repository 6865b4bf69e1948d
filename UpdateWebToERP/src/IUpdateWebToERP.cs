/*
 * Contract for copying web shop order data for one store into the ERP.
 */
using TaoBao.Model;

namespace UpdateWebToERP
{
    public interface IUpdateWebToERP
    {
        void GetWeborderFieldToERP(WebshopToStorage storage);
       
        void GetWeborder(WebshopToStorage storage);
    }
}
