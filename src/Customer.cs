/*
 * Holds a customer's ID, name and optional parent customer ID.
 */
using System;

namespace WebAPI
{
    public class Customer
    {
        public Guid CustomerID { get; set; }
        public String CustomerName { get; set; }
        public Guid? CustomerParentID { get; set; }
    }
}
