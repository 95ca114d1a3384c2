/*
 * Decides whether a T-SQL string is a single plain SELECT. IsSafeSelectQuery parses it and
 * requires one batch holding one statement. It then walks the tree with a fresh visitor, whose
 * IsSafe flag starts true and is cleared by any rejected node type. Neither the flag nor the
 * counter is ever reset, so each visitor instance serves one query.
 */
using Microsoft.SqlServer.TransactSql.ScriptDom;
using System.Collections.Generic;
using System.IO;

namespace WebAPI
{
    public class SqlSecurityVisitor : TSqlFragmentVisitor
    {
        public bool IsSafe { get; private set; } = true;
        /// <summary>
        /// Counts query specifications; a second one, as in a UNION or an IN (SELECT ...) subquery,
        /// clears the flag.
        /// </summary>
        private int _querySpecCount = 0;

        /// <summary>
        /// Any statement that is not a SELECT, even nested, or a SELECT INTO, which creates a table,
        /// marks the query unsafe.
        /// </summary>
        public override void Visit(TSqlStatement node)
        {
            if (!(node is SelectStatement) || ((SelectStatement)node).Into != null)
            {
                IsSafe = false;
            }
        }

        /// <summary>
        /// Rejects any WITH clause, including XML namespace declarations.
        /// </summary>
        public override void Visit(WithCtesAndXmlNamespaces node)
        {
            IsSafe = false;
        }

        public override void Visit(ExecuteStatement node)
        {
            IsSafe = false;
        }

        public override void Visit(OpenRowsetTableReference node)
        {
            IsSafe = false;
        }

        public override void Visit(OpenQueryTableReference node)
        {
            IsSafe = false;
        }

        public override void Visit(AdHocTableReference node)
        {
            IsSafe = false;
        }

        public override void Visit(CommonTableExpression node)
        {
            IsSafe = false;
        }

        public override void Visit(ScalarSubquery node)
        {
            IsSafe = false;
        }

        public override void Visit(QueryDerivedTable node)
        {
            IsSafe = false;
        }

        public override void Visit(QuerySpecification node)
        {
            _querySpecCount++;

            if (_querySpecCount > 1)
            {
                IsSafe = false;
            }
        }

        public static bool IsSafeSelectQuery(string sql)
        {
            TSqlParser parser = new TSql170Parser(false);
            IList<ParseError> errors;
            TSqlFragment fragment;

            using (StringReader reader = new StringReader(sql))
            {
                fragment = parser.Parse(reader, out errors);
            }

            // Any parse error rejects the text before the tree is visited.
            if (errors.Count > 0)
            {
                return false;
            }

            if (!(fragment is TSqlScript))
            {
                return false;
            }

            TSqlScript script = (TSqlScript)fragment;

            // Requiring one batch with one statement rejects text such as SELECT 1; DELETE FROM T,
            // or batches split by GO.
            if (script.Batches.Count != 1)
            {
                return false;
            }

            if (script.Batches[0].Statements.Count != 1)
            {
                return false;
            }

            SqlSecurityVisitor visitor = new SqlSecurityVisitor();
            fragment.Accept(visitor);
            return visitor.IsSafe;
        }
    }
}
