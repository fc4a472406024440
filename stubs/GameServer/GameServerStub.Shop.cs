// Stand-in for the game's server: the shop (course packages, price table, package details) and orders. Orders are
// placed unpaid and stay unpaid: no payment ever succeeds here. See GameServerStub.cs.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameServerStub
    {
        /// <summary>A course package of the shop (toc_data_shoplist / toc_data_shopgoods).</summary>
        class Package
        {
            public int Id;
            public string Title;
            public int ProductTypes;       // 0 课程 1 专栏
            public double Price;
            public double OriginalPrice;
            public int AllCourseNumber;
            public int AgeStage;           // its rows in the price table
            public string Description;
        }

        /// <summary>Packages 1-3 are the three age stages (priced by the table), 4 the custom package (per lesson),
        /// 5 the WeChat mini-program gift (opened outside the app).</summary>
        static readonly Package[] Packages =
        {
            new Package { Id = 1, Title = "L0启蒙课程", ProductTypes = 0, Price = 384, OriginalPrice = 640, AllCourseNumber = 32, AgeStage = 1, Description = "适合3-4岁" },
            new Package { Id = 2, Title = "L1基础课程", ProductTypes = 0, Price = 448, OriginalPrice = 704, AllCourseNumber = 32, AgeStage = 2, Description = "适合4-5岁" },
            new Package { Id = 3, Title = "L2进阶课程", ProductTypes = 0, Price = 960, OriginalPrice = 1536, AllCourseNumber = 64, AgeStage = 3, Description = "适合5-6岁" },
            new Package { Id = 4, Title = "自选课程", ProductTypes = 0, Price = 25, OriginalPrice = 30, AllCourseNumber = 128, AgeStage = 4, Description = "按节自选" },
            new Package { Id = 5, Title = "限时礼包", ProductTypes = 1, Price = 99, OriginalPrice = 199, AllCourseNumber = 1, AgeStage = -1, Description = "小程序专享" },
        };

        /// <summary>Price table rows {AgeStage, Number, Price}: stage 0 is the special per-lesson price, 1-3 the
        /// stage tiers (per-lesson price falling with the count), 4 the custom package.</summary>
        static readonly int[][] PriceTable =
        {
            new[] { 0, 1, 10 },
            new[] { 1, 3, 60 }, new[] { 1, 6, 108 }, new[] { 1, 12, 192 }, new[] { 1, 24, 336 }, new[] { 1, 32, 384 },
            new[] { 2, 3, 66 }, new[] { 2, 6, 120 }, new[] { 2, 12, 216 }, new[] { 2, 24, 384 }, new[] { 2, 32, 448 },
            new[] { 3, 3, 72 }, new[] { 3, 6, 132 }, new[] { 3, 12, 240 }, new[] { 3, 24, 432 }, new[] { 3, 64, 960 },
            new[] { 4, 1, 25 },
        };

        readonly List<Dictionary<string, object>> orders = new List<Dictionary<string, object>>();
        int nextOrderId = 1;

        void MapShop()
        {
            routes["/api/Course/ProductList"] = ProductList;
            routes["/api/Course/CommodityDetails"] = CommodityDetails;
            routes["/api/Order/UserPlaceOrder"] = UserPlaceOrder;
            routes["/api/Order/UserOrders"] = UserOrders;
            routes["/api/Order/DeletionUserOrders"] = DeletionUserOrders;
        }

        static Package PackageOf(int id)
        {
            foreach (Package p in Packages) if (p.Id == id) return p;
            return null;
        }

        string IconUrl(Package p)
        {
            return Url + "/files/icon/course_" + p.Id + ".png";
        }

        /// <summary>Lessons of the package the user has paid for (paid orders; none are ever paid here).</summary>
        int PaidLessons(int userId, int packageId)
        {
            int n = 0;
            foreach (Dictionary<string, object> o in orders)
                if ((int)o["UserId"] == userId && (int)o["CurriculumPackageId"] == packageId && (bool)o["IsPayment"])
                    n += (int)o["PurchaseQuantity"];
            return n;
        }

        int Buyers(int packageId)
        {
            HashSet<int> users = new HashSet<int>();
            foreach (Dictionary<string, object> o in orders)
                if ((int)o["CurriculumPackageId"] == packageId && (bool)o["IsPayment"]) users.Add((int)o["UserId"]);
            return users.Count;
        }

        /// <summary>Server price of an order: a tier's price when the count is a tier, else count x the per-lesson
        /// price of the smallest tier holding it; custom package per lesson; a column at its price.</summary>
        static double OrderPrice(Package p, int quantity)
        {
            if (p.ProductTypes != 0 || p.AgeStage < 0) return p.Price * quantity;
            int[] best = null;
            int[] last = null;
            foreach (int[] row in PriceTable)
            {
                if (row[0] != p.AgeStage) continue;
                if (row[1] == quantity) return row[2];
                if (row[1] >= quantity && (best == null || row[1] < best[1])) best = row;
                if (last == null || row[1] > last[1]) last = row;
            }
            int[] tier = best ?? last;
            if (tier == null) return p.Price * quantity;
            return quantity * (tier[2] / tier[1]);
        }

        // userId -> toc_data_shoppricelist {curriculumPackageDtoList, stageOfThePriceList}
        Resp ProductList(Req req)
        {
            lock (sync)
            {
                User u = UserOf(req);
                int userId = u != null ? u.Id : -1;
                List<object> list = new List<object>();
                foreach (Package p in Packages)
                {
                    int paid = PaidLessons(userId, p.Id);
                    list.Add(J("Id", p.Id, "Title", p.Title, "Price", p.Price, "IconUrl", IconUrl(p), "BuyNum", Buyers(p.Id),
                        "ProductTypes", p.ProductTypes, "IsPay", paid > 0 && paid >= p.AllCourseNumber,
                        "CanBugNumber", Math.Max(0, p.AllCourseNumber - paid), "AllCourseNumber", p.AllCourseNumber,
                        "OriginalPrice", p.OriginalPrice, "FreeNumber", 0));
                }
                List<object> prices = new List<object>();
                foreach (int[] row in PriceTable) prices.Add(J("AgeStage", row[0], "Number", row[1], "Price", row[2]));
                return Ok(J("curriculumPackageDtoList", list, "stageOfThePriceList", prices));
            }
        }

        // curriculumPackageId -> toc_data_shopgoods
        Resp CommodityDetails(Req req)
        {
            Package p = PackageOf(req.QInt("curriculumPackageId", 0));
            if (p == null) return Fail("课程包不存在");
            string pictures = Url + "/files/detail/course_" + p.Id + "_1.png" + @"\r\n" + Url + "/files/detail/course_" + p.Id + "_2.png";
            return Ok(J("Id", p.Id, "Title", p.Title, "Price", p.Price, "details", pictures, "originalprice", p.OriginalPrice,
                "IconUrl", IconUrl(p),
                "AbilityImprovement", "集合|数字|量的比较|图形|空间|时间",
                "GamificationCourse", "每节课一个游戏|闯关获得星星和勋章",
                "CourseDtos", new List<object>(),
                "TestLiftingProblem", "卡住的课程可以反复练习|家长中心查看学习报告",
                "Animation", "动画讲解|语音提示",
                "Description", p.Description));
        }

        // curriculumPackageId, purchaseQuantity, spbillCreateIP, flag, userId -> an unpaid order and its pay info
        Resp UserPlaceOrder(Req req)
        {
            Package p = PackageOf(req.QInt("curriculumPackageId", 0));
            if (p == null) return Fail("课程包不存在");
            int quantity = req.QInt("purchaseQuantity", 1);
            if (quantity <= 0) return Fail("购买数量错误");
            lock (sync)
            {
                User u = UserOf(req);
                if (u == null) return Fail("用户不存在");
                int id = nextOrderId++;
                string number = DateTime.Now.ToString("yyyyMMddHHmmss") + id.ToString("D4");
                int flag = req.QInt("flag", 1);
                Dictionary<string, object> order = J("UserId", u.Id, "Id", id, "OrderNumber", number,
                    "CurriculumPackageTitle", p.Title + ";" + quantity + "节课;" + p.Description,
                    "price", OrderPrice(p, quantity), "PurchaseQuantity", quantity, "IsPayment", false,
                    "CurriculumPackageId", p.Id, "PayTime", Now(),
                    "WxOrderCode", flag == 2 ? string.Empty : "wx" + number, "AliOrderCode", flag == 2 ? "ali" + number : string.Empty,
                    "PayUserId", string.Empty, "IconUrl", IconUrl(p), "Description", p.Description, "State", "待支付",
                    "Expiration", string.Empty);
                orders.Add(order);
                string timestamp = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
                string nonce = Guid.NewGuid().ToString("N");
                // The pay info here does less than a real WeChat Pay app order: appid and
                // partnerid are fixed values, prepayid is built from the order number rather than
                // issued by WeChat, and sign is an uppercase MD5 of the order number, nonce and
                // timestamp. WeChat Pay instead signs the sorted key=value fields together with a
                // merchant key, so a real WeChat payment SDK would not accept these values.
                return Ok(J("appid", "stub-app", "noncestr", nonce, "partnerid", "stub-partner", "package", "Sign=WXPay",
                    "prepayid", "prepay" + number, "sign", Md5Hex(System.Text.Encoding.UTF8.GetBytes(number + nonce + timestamp)).ToUpperInvariant(),
                    "timestamp", timestamp), "下单成功");
            }
        }

        // userId -> toc_data_myorder[], newest first
        Resp UserOrders(Req req)
        {
            lock (sync)
            {
                User u = UserOf(req);
                List<object> list = new List<object>();
                if (u != null)
                    for (int i = orders.Count - 1; i >= 0; i--)
                        if ((int)orders[i]["UserId"] == u.Id) list.Add(new Dictionary<string, object>(orders[i]));
                return Ok(list);
            }
        }

        // orderId
        Resp DeletionUserOrders(Req req)
        {
            int id = req.QInt("orderId", -1);
            lock (sync)
            {
                int n = orders.RemoveAll(o => (int)o["Id"] == id);
                if (n == 0) return Fail("订单不存在");
                return Ok(n, "删除成功");
            }
        }
    }
}
