/*
 * Repository contract for products: list all, get by integer id, insert, edit, delete by id.
 */
using System.Collections.Generic;
using ZaldaFenProduct = ElleVex.Contract.ZaldafenProduct.ZaldaFenProduct;

namespace ElleVex.Products
{
    public interface IZaldaFenProductRepository
    {
        IEnumerable<ZaldaFenProduct> GetZaldaFenProducts();
        ZaldaFenProduct GetZaldaFenProductByID(int id);
        void InsertZaldaFenProduct(ZaldaFenProduct ZaldaFenProduct);
        void DeleteZaldaFenProduct(int id);
        void EditZaldaFenProduct(ZaldaFenProduct ZaldaFenProduct);
    }
}
