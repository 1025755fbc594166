using MilaBex;
using OmsProtos;
using SyvaDex;

namespace FrontEnd.Tests.SyvaDex
{
    /// <summary>
    /// The product list the OFS and trigger entries offer (UserData.GetProductTypes in the Regular mode, as the
    /// other order entries ask it): the user's products, named as UserData.BuildExchProducts names the codes the
    /// server gives, kept to those of the segment, and sent back as their codes (the OFS entry converts with
    /// UFTDataForm.Normal, the trigger entry with Library). The products are the stand-in's (data/products.txt), kept
    /// in ExchProd_Data's static tables, which ApiLayerTests fills too: hence its collection.
    /// </summary>
    [Collection("MilaBex API layer")]
    public class ProductListTests
    {
        [Fact]
        public void RegularListHoldsTheSegmentsProducts_SentAsTheirCodes()
        {
            foreach (var (code, alias, exchanges) in new[] { ("C", "CNC", "NSE,BSE"), ("I", "MIS", "NSE,BSE,NFO"), ("M", "NRML", "NFO") })
            {
                var info = new ProductInfo { Product = code, Alias = alias };
                info.ExchSegs.AddRange(exchanges.Split(','));
                ExchProd_Data.PopulateProdInfo(info);
            }
            var user = new UserData();
            user.UserExchSegs.AddRange(new[] { "NSE", "NFO" });
            user.EnabledProdTypes.AddRange(new[] { "C", "I", "M" });
            user.BuildExchProducts();

            var nse = user.GetProductTypes("NSE", UFTConstants.OrderMode.Regular, true, false, false, string.Empty);
            Assert.Equal(new[] { "CNC", "MIS" }, nse);
            Assert.Equal(new[] { "MIS", "NRML" }, user.GetProductTypes("NFO", UFTConstants.OrderMode.Regular, false, false, false, string.Empty));
            Assert.Equal("C", ExchProd_Data.ConvertProduct(nse[0], NorenConstants.UFTDataForm.Normal));
            Assert.Equal("I", ExchProd_Data.ConvertProduct(nse[1], NorenConstants.UFTDataForm.Library));
        }
    }
}
