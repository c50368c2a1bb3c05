-- Transport module schema (PostgreSQL 15, standing in for SQL Server).
-- Unquoted names, so PostgreSQL keeps them in lower case; the code writes them in CamelCase.
-- Load stubs/sqlserver/sqlserver.sql with it (isnull(), '+' on text for the given SQL).
-- Dates are `date`; money is numeric(12,2). Codes that the given SQL compares with session
-- text (CompCode, DivCode, UserID in the CERP tables) are varchar.

-- ERP masters
-- Owned by the rest of the ERP; this module only reads them (rows come from db/seed.sql).
create table tblCourses (
    CourseId        serial primary key,
    CourseName      varchar(100) not null,
    HasBranches     boolean not null default true
);

create table tblBranches (
    BranchId        serial primary key,
    CourseId        integer not null,
    Branch          varchar(100) not null
);

create table tblSemesters (
    SemesterId      serial primary key,
    CourseId        integer not null,
    SemesterName    varchar(50) not null,
    YearName        varchar(20) not null
);

create table tblSections (
    SectionId       serial primary key,
    SectionName     varchar(10) not null
);

-- BranchId is 0 for the students of a course without branches.
create table tblStudents (
    RollNumber          varchar(20) primary key,
    StudentName         varchar(100) not null,
    Gender              char(1) not null check (Gender in ('M', 'F')),
    CourseId            integer not null,
    BranchId            integer not null default 0,
    SemesterId          integer not null,
    SectionId           integer not null,
    MobileNumber        varchar(15),
    FatherMobileNumber  varchar(15),
    MotherMobileNumber  varchar(15)
);

create table tblDepartments (
    DepartmentId    serial primary key,
    DepartmentCode  varchar(10) not null,
    DepartmentName  varchar(100) not null
);

create table tblDesignations (
    DesignationId   serial primary key,
    Designation     varchar(100) not null
);

create table tblEmployees (
    EmployeeId              serial primary key,
    EmployeeCode            varchar(20) not null unique,
    EmployeeName            varchar(100) not null,
    DepartmentId            integer not null,
    DesignationId           integer not null,
    CorrespondenceAddress   varchar(250),
    DOB                     date,
    DOJ                     date,
    CellPhone               varchar(15)
);

-- CompCode, DivCode, BaseCurrency and Options go into the session as strings.
create table tblUsers (
    UserId          serial primary key,
    UserName        varchar(50) not null,
    UserType        varchar(20) not null,
    CompCode        varchar(10) not null,
    DivCode         varchar(10) not null,
    BaseCurrency    varchar(10) not null,
    Options         varchar(10) not null
);

-- CERP
-- Account masters of the CERP accounts package, read by the given SQL. The INR_ prefix is
-- Session["BaseCurrency"].
create table CERPTransACPostingMaster (
    divcode         varchar(10) not null,
    ddlScreenName   varchar(50) not null,
    ddlAcPosting    varchar(20) not null,
    primary key (divcode, ddlScreenName)
);

create table INR_CERPTransSubGroup (
    SubGroupCode        varchar(20) primary key,
    ControlAccountCode  varchar(20) not null,
    CompCode            varchar(10) not null,
    DivCode             varchar(10) not null
);

-- CompCode and DivCode: vehicleexpenditure.2 filters this table on them.
create table INR_CERPTransSubMaster (
    SubCode             varchar(20) primary key,
    SubGroupCode        varchar(20) not null,
    substutioncode      integer,
    substutionname      varchar(100) not null,
    VehRunningCostPerKm numeric(10,2),
    SubDetail           varchar(100),
    CompCode            varchar(10) not null,
    DivCode             varchar(10) not null
);

-- Transport parameters per company and division: a Driver of 1 turns off, in
-- VehicleExpenditure, filling driver details from the masters.
create table INR_CERPTransParameters (
    CompCode        varchar(10) not null,
    DivCode         varchar(10) not null,
    Driver          integer not null default 0,
    primary key (CompCode, DivCode)
);

create table CERPLogBook (
    regno           integer not null,
    compcode        varchar(10) not null,
    divcode         varchar(10) not null,
    primary key (compcode, divcode, regno)
);

-- vehicles
create table tblVehicles (
    VehicleId           serial primary key,
    RegistrationNumber  varchar(20) not null unique,
    VehicleType         varchar(50),
    VehicleCost         integer,
    Model               varchar(50),
    EngineNumber        varchar(50),
    ChassisNumber       varchar(50),
    Make                varchar(50),
    Capacity            integer,
    PurchaseDate        date,
    PurchasedFrom       varchar(100),
    BillNumber          varchar(50),
    DCNumber            varchar(50),
    DocFileName         varchar(100)
);

-- routes, halts, drivers
create table tblDrivers (
    DriverId            serial primary key,
    EmployeeId          integer,
    DriverCode          varchar(20),
    DriverName          varchar(100) not null,
    CorrespondAddress   varchar(250),
    MobileNo            varchar(15),
    DOB                 date,
    DOJ                 date,
    LicenceNo           varchar(50),
    ValidDate           date null,
    Experience          numeric(5,2)
);

create table tblHalts (
    HaltId          serial primary key,
    HaltName        varchar(100) not null,
    Amount          numeric(12,2) not null default 0
);

-- VehicleId and StartPointId are null, not 0, when not known.
create table tblRoutes (
    RouteId         serial primary key,
    RouteNo         varchar(20) not null,
    VehicleId       integer references tblVehicles (VehicleId),
    StartPointId    integer references tblHalts (HaltId),
    DriverId        integer,
    EventStatus     integer not null default 1
);

create table tblRouteHalts (
    RouteId         integer not null references tblRoutes (RouteId),
    HaltId          integer not null references tblHalts (HaltId),
    Amount          numeric(12,2) not null default 0,
    BusTime         varchar(20),
    primary key (RouteId, HaltId)
);

-- student transport
create table tblStudentHalts (
    SerialNo        serial primary key,
    RollNumber      varchar(20) not null,
    RouteId         integer references tblRoutes (RouteId),
    HaltId          integer references tblHalts (HaltId),
    SubDate         date not null,
    AmountPayable   numeric(12,2) not null default 0,
    AmountPaid      numeric(12,2) not null default 0,
    TransType       char(1),
    IsActive        boolean not null default true,
    DeRegDate       date,
    RefundAmount    numeric(12,2),
    Remarks         varchar(250)
);

create table tblTransportReceipts (
    ReceiptId       serial primary key,
    RollNumber      varchar(20) not null,
    ReceiptDate     date not null,
    Amount          numeric(12,2) not null
);

-- One row at most (SettingId is always 1).
create table tblTransportSettings (
    SettingId       integer primary key default 1 check (SettingId = 1),
    DueDate         date
);

-- staff transport
create table tblEmployeeHalts (
    SerialNo        serial primary key,
    EmployeeId      integer not null,
    RouteId         integer references tblRoutes (RouteId),
    HaltId          integer references tblHalts (HaltId),
    SubDate         date not null,
    Amount          numeric(12,2) not null default 0,
    IsActive        boolean not null default true,
    UnSubDate       date,
    Remarks         varchar(250)
);

-- upkeep
create table tblLogBook (
    SerialNo            serial primary key,
    VehicleId           integer not null references tblVehicles (VehicleId),
    TravelDate          date not null,
    StartReading        integer not null,
    EndReading          integer not null,
    StartPlace          varchar(100),
    DestinationPlace    varchar(100)
);

create table tblVehicleFitness (
    SerialNo        serial primary key,
    VehicleId       integer not null references tblVehicles (VehicleId),
    FCNo            varchar(50) not null,
    ValidFrom       date not null,
    ValidTo         date not null,
    Amount          integer not null default 0
);

create table tblVehicleRenewalHeads (
    HeadId          serial primary key,
    HeadName        varchar(100) not null
);

create table tblVehicleRenewals (
    SerialNo        serial primary key,
    VehicleId       integer not null references tblVehicles (VehicleId),
    HeadId          integer not null references tblVehicleRenewalHeads (HeadId),
    RenewOn         date not null,
    PaidAmount      numeric(12,2) not null default 0,
    NextRenDate     date not null,
    PrevDueDate     date null,
    UserId          integer
);

-- insurance
create table tblVehicleInsurance (
    VehicleId           integer primary key references tblVehicles (VehicleId),
    PolicyNo            varchar(50) not null,
    PolicyName          varchar(100),
    CompanyName         varchar(100),
    PremiumAmount       integer,
    MaturityAmount      integer,
    MaturityTerm        char(1),
    Conditions          varchar(500),
    Benefits            varchar(500),
    FromDate            date,
    ToDate              date,
    InsurerCode         varchar(20),
    InsurerName         varchar(100),
    TotalPremium        numeric(12,2),
    TotalVehicleValue   numeric(12,2),
    CertificateNo       varchar(50)
);

create table tblVehicleInsuranceReceipts (
    ReceiptId       serial primary key,
    VehicleId       integer not null references tblVehicles (VehicleId),
    ReceiptNo       varchar(50) not null,
    ReceiptDate     date not null,
    Amount          integer not null,
    FromDate        date null,
    ToDate          date null,
    PolicyNo        varchar(50),
    UserId          integer
);

-- expenditure
create table tblExpenditureHeads (
    ExpenditureId   serial primary key,
    ExpenditureName varchar(100) not null,
    ModuleId        integer
);

create table tblUnits (
    UnitName        varchar(20) primary key
);

create table tblVehicleExpenditure (
    SerialNo        serial primary key,
    VehicleId       integer not null references tblVehicles (VehicleId),
    ExpenditureId   integer not null,
    BillNumber      varchar(50),
    BillDate        date not null,
    BillAmount      numeric(12,2) not null default 0,
    BilledBy        varchar(100),
    MiscCharges     numeric(12,2) not null default 0,
    Qty             numeric(12,3),
    Units           varchar(20),
    TranType        varchar(20),
    Remarks         varchar(250)
);
