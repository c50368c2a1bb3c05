-- STAND-IN, not part of the original product.
-- The module's given SQL is written for SQL Server (ISNULL(a, b), '+' on strings). This file
-- supplies just enough of that on PostgreSQL for the given SQL to run unchanged:
--   * isnull(a, b): explicit overloads per type (an anyelement version cannot resolve unknown
--     literals such as isnull(col, '0')).
--   * the '+' operator on text, and on integer with text, as string concatenation.
-- It is loaded into the database together with db/schema.sql. New SQL of the data layer should
-- use PostgreSQL's own coalesce() and ||, not these.
--
-- Quirk, on purpose: isnull(integer, integer) returns TEXT. The given SQL does
--   IsNull(substutioncode, 0) + '-' + substutionname      (substutioncode is integer)
-- and PostgreSQL reads the literal '-' in "integer + '-'" as an integer (built-in int + int),
-- which fails. With a text result, "text + '-'" picks the text + text operator below, giving
-- '101-Name' (or '0-Name' when the code is null).

create or replace function isnull(a text, b text) returns text
    language sql immutable parallel safe as 'select coalesce(a, b)';
create or replace function isnull(a varchar, b varchar) returns varchar
    language sql immutable parallel safe as 'select coalesce(a, b)';
create or replace function isnull(a integer, b integer) returns text
    language sql immutable parallel safe as 'select coalesce(a, b)::text';
create or replace function isnull(a bigint, b bigint) returns bigint
    language sql immutable parallel safe as 'select coalesce(a, b)';
create or replace function isnull(a numeric, b numeric) returns numeric
    language sql immutable parallel safe as 'select coalesce(a, b)';
create or replace function isnull(a double precision, b double precision) returns double precision
    language sql immutable parallel safe as 'select coalesce(a, b)';
create or replace function isnull(a date, b date) returns date
    language sql immutable parallel safe as 'select coalesce(a, b)';
create or replace function isnull(a timestamp, b timestamp) returns timestamp
    language sql immutable parallel safe as 'select coalesce(a, b)';
create or replace function isnull(a boolean, b boolean) returns boolean
    language sql immutable parallel safe as 'select coalesce(a, b)';

-- '+' as string concatenation. Like SQL Server (CONCAT_NULL_YIELDS_NULL on), a null operand
-- gives null.
create or replace function sqlserver_concat(a text, b text) returns text
    language sql immutable parallel safe as 'select a || b';
create or replace function sqlserver_concat(a integer, b text) returns text
    language sql immutable parallel safe as 'select a::text || b';
create or replace function sqlserver_concat(a text, b integer) returns text
    language sql immutable parallel safe as 'select a || b::text';

drop operator if exists + (text, text);
drop operator if exists + (integer, text);
drop operator if exists + (text, integer);
create operator + (leftarg = text, rightarg = text, function = sqlserver_concat);
create operator + (leftarg = integer, rightarg = text, function = sqlserver_concat);
create operator + (leftarg = text, rightarg = integer, function = sqlserver_concat);
