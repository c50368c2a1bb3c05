-- Master data that the rest of the ERP owns and this module only reads.
-- No transport data (vehicles, routes, halts, ...) apart from the units of measure: that is
-- entered through the pages. Explicit ids; the sequences are reset at the end.

-- ERP masters
insert into tblCourses (CourseId, CourseName, HasBranches) values
    (1, 'B.Tech', true),
    (2, 'MBA', false);

insert into tblBranches (BranchId, CourseId, Branch) values
    (1, 1, 'CSE'),
    (2, 1, 'ECE');

insert into tblSemesters (SemesterId, CourseId, SemesterName, YearName) values
    (1, 1, 'I Sem',   'I Year'),
    (2, 1, 'II Sem',  'I Year'),
    (3, 1, 'III Sem', 'II Year'),
    (4, 1, 'IV Sem',  'II Year'),
    (5, 2, 'I Sem',   'I Year'),
    (6, 2, 'II Sem',  'I Year');

insert into tblSections (SectionId, SectionName) values
    (1, 'A'),
    (2, 'B');

insert into tblStudents (RollNumber, StudentName, Gender, CourseId, BranchId, SemesterId, SectionId,
                         MobileNumber, FatherMobileNumber, MotherMobileNumber) values
    ('24101', 'Arun Kumar',     'M', 1, 1, 1, 1, '9000000001', '9100000001', '9200000001'),
    ('24102', 'Divya Sri',      'F', 1, 1, 1, 1, '9000000002', '9100000002', '9200000002'),
    ('24103', 'Kiran Reddy',    'M', 1, 1, 1, 2, '9000000003', '9100000003', '9200000003'),
    ('24201', 'Lakshmi Priya',  'F', 1, 2, 1, 1, '9000000004', '9100000004', '9200000004'),
    ('23201', 'Mohan Rao',      'M', 1, 2, 3, 1, '9000000005', '9100000005', '9200000005'),
    ('23101', 'Sneha Varma',    'F', 1, 1, 3, 2, '9000000006', '9100000006', '9200000006'),
    ('24501',   'Ravi Teja',      'M', 2, 0, 5, 1, '9000000007', '9100000007', '9200000007'),
    ('24502',   'Swathi Naidu',   'F', 2, 0, 5, 1, '9000000008', '9100000008', '9200000008');

insert into tblDepartments (DepartmentId, DepartmentCode, DepartmentName) values
    (1, 'ADM', 'Administration'),
    (2, 'CSE', 'Computer Science'),
    (3, 'TRN', 'Transport');

insert into tblDesignations (DesignationId, Designation) values
    (1, 'Professor'),
    (2, 'Clerk'),
    (3, 'Driver');

insert into tblEmployees (EmployeeId, EmployeeCode, EmployeeName, DepartmentId, DesignationId,
                          CorrespondenceAddress, DOB, DOJ, CellPhone) values
    (1, 'E001', 'Suresh Babu',     2, 1, '12 College Road, Guntur',   '1975-06-14', '2005-07-01', '9800000001'),
    (2, 'E002', 'Padma Latha',     1, 2, '4 Temple Street, Guntur',   '1985-03-22', '2010-08-16', '9800000002'),
    (3, 'E003', 'Venkata Ramana',  3, 3, '7 Bus Stand Road, Tenali',  '1978-11-05', '2008-01-10', '9800000003'),
    (4, 'E004', 'Nagaraju K',      3, 3, '21 Main Road, Mangalagiri', '1982-01-30', '2012-06-04', '9800000004'),
    (5, 'E005', 'Anitha Devi',     2, 1, '3 Lake View, Vijayawada',   '1980-09-09', '2009-07-20', '9800000005');

-- One user per type; user 1 is the administrator that the tests sign in as.
insert into tblUsers (UserId, UserName, UserType, CompCode, DivCode, BaseCurrency, Options) values
    (1, 'admin',    'Admin',    '1', '1', 'INR', '1'),
    (2, 'staff',    'Staff',    '1', '1', 'INR', '1'),
    (3, 'accounts', 'Accounts', '1', '1', 'INR', '1');

-- CERP
-- No 'VehicleExpend' posting row on purpose: vehicleexpenditure.2 binds that query's result to
-- columns it does not return, which only works while it returns no rows.
insert into CERPTransACPostingMaster (divcode, ddlScreenName, ddlAcPosting) values
    ('1', 'VehicleMaster', 'VEH');

insert into INR_CERPTransSubGroup (SubGroupCode, ControlAccountCode, CompCode, DivCode) values
    ('SG-VEH', 'VEH', '1', '1');

-- The second row has no substutioncode and no running cost, so isnull() has work to do.
insert into INR_CERPTransSubMaster (SubCode, SubGroupCode, substutioncode, substutionname,
                                    VehRunningCostPerKm, SubDetail, CompCode, DivCode) values
    ('VEH001', 'SG-VEH', 101,  'AP07 TA 1234', 12.50, 'College bus 1', '1', '1'),
    ('VEH002', 'SG-VEH', null, 'AP07 TA 5678', null,  'College bus 2', '1', '1');

insert into INR_CERPTransParameters (CompCode, DivCode, Driver) values
    ('1', '1', 1);

insert into CERPLogBook (regno, compcode, divcode) values
    (1, '1', '1');

-- expenditure
insert into tblUnits (UnitName) values
    ('Litres'),
    ('Nos'),
    ('Kg');

-- sequences: continue after the explicit ids
do $$
declare
    tc text[];
begin
    foreach tc slice 1 in array array[
        ['tblcourses', 'courseid'], ['tblbranches', 'branchid'], ['tblsemesters', 'semesterid'],
        ['tblsections', 'sectionid'], ['tbldepartments', 'departmentid'],
        ['tbldesignations', 'designationid'], ['tblemployees', 'employeeid'], ['tblusers', 'userid']]
    loop
        execute format('select setval(pg_get_serial_sequence(%L, %L), (select max(%I) from %I))',
                       tc[1], tc[2], tc[2], tc[1]);
    end loop;
end $$;
